// Stand-in for the Unity engine: UI components. They hold what would be drawn; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool fillClockwise = true;
        [SerializeField] float fill = 1f;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>Fires onClick on a click while interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button fires onClick here; Unity's Button reacts only to the left
            // button.
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Mask : MonoBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class GraphicRaycaster : MonoBehaviour { }
}
