/*
 * Moves the camera over the map with the arrow keys, WASD or the mouse near a screen edge, and
 * zooms by changing the field of view with the scroll wheel. Scroll input is captured in OnGUI,
 * then applied and cleared in the next Update. Position is clamped to a box on x and z.
 * Mouse-driven movement is held back while the sibling MoveToTarget is driving the camera.
 */
using UnityEngine;

namespace Heist
{
    [RequireComponent(typeof(Camera))]
    [RequireComponent(typeof(MoveToTarget))]
    public class HeistCamera : MonoBehaviour
    {
        [SerializeField]
        private Vector3 maxPosition;
        [SerializeField]
        private Vector3 minPosition;
        [SerializeField]
        private float speed;
        [SerializeField]
        private float minFOV;
        [SerializeField]
        private float maxFOV;
        [SerializeField]
        private float scrollSpeed;

        private Camera camera;
        private MoveToTarget mover;

        private Vector2 lastScrollDelta;

        private void Start()
        {
            camera = GetComponent<Camera>();
            mover = GetComponent<MoveToTarget>();
        }

        private void Update()
        {
            // The Moving check binds only to the mouse test, so held keys still move the camera
            // during a MoveToTarget glide.
            if(Input.anyKey || (mouseInput() 
                && !mover.Moving))
            {
                Vector3 movement = getMovement();

                // Directions are summed without normalising, so a diagonal moves about 1.41 times
                // as fast as a single axis.
                movement *= speed * Time.deltaTime;

                transform.position += movement;

                constrainPosition();
            }

            // Scroll deltas come only from OnGUI events; clearing after use keeps one wheel tick
            // from zooming every frame.
            if (lastScrollDelta != Vector2.zero)
            {
                adjustFOV();
                lastScrollDelta = Vector2.zero;
            }
        }

        private void OnGUI()
        {
            if (Event.current.type == EventType.ScrollWheel)
            {
                lastScrollDelta = Event.current.delta;
            }
        }

        private void adjustFOV()
        {
            camera.fieldOfView += lastScrollDelta.y * scrollSpeed * Time.deltaTime;
            // Keeps the field of view within minFOV to maxFOV.
            camera.fieldOfView = Mathf.Min(Mathf.Max(minFOV, camera.fieldOfView), maxFOV);
        }

        private Vector3 getMovement()
        {
            Vector3 movement = Vector3.zero;
            if(moveLeft())
            {
                movement += Vector3.left;
            } if(moveRight())
            {
                movement += Vector3.right;
            }if(moveUp())
            {
                movement += Vector3.forward;
            }if(moveDown())
            {
                movement += Vector3.back;
            }

            return movement;
        }

        private void constrainPosition()
        {
            // Only x and z are clamped; the height is left as it is.
            Vector3 pos = transform.position;
            pos.x = Mathf.Min(Mathf.Max(minPosition.x, transform.position.x), maxPosition.x);
            pos.z = Mathf.Min(Mathf.Max(minPosition.z, transform.position.z), maxPosition.z);

            transform.position = pos;
        }

        private bool mouseInput()
        {
            // True for any mouse motion, or when the cursor sits in the outer 5% band on any side
            // of the screen.
            return Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0
                || Input.mousePosition.x < Screen.width * 0.05
                || Input.mousePosition.x > Screen.width * 0.95
                || Input.mousePosition.y > Screen.height * 0.95
                || Input.mousePosition.y < Screen.height * 0.05;
        }

        private bool moveLeft()
        {
            return Input.mousePosition.x < Screen.width * 0.05
                || Input.GetKey(KeyCode.LeftArrow)
                || Input.GetKey(KeyCode.A);
        }

        private bool moveRight()
        {
            return Input.mousePosition.x > Screen.width * 0.95
                || Input.GetKey(KeyCode.RightArrow)
                || Input.GetKey(KeyCode.D);
        }

        private bool moveUp()
        {
            return Input.mousePosition.y > Screen.height * 0.95
                || Input.GetKey(KeyCode.UpArrow)
                || Input.GetKey(KeyCode.W);
        }

        private bool moveDown()
        {
            return Input.mousePosition.y < Screen.height * 0.05
                || Input.GetKey(KeyCode.DownArrow)
                || Input.GetKey(KeyCode.S);
        }
    }
}
