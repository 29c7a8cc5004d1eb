/*
 * Turns two calls to OnDetectClick within doubleClickTime seconds into one OnDoubleClick event.
 * The first call starts the timer, Update advances it each frame, and once the timer passes the
 * limit the pending click is dropped.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Heist.UI {
    public class DoubleClickDetector : MonoBehaviour {
        [SerializeField] private float doubleClickTime;
        public UnityEvent OnDoubleClick;

        private bool trackingClick;
        private float timeSinceLastClick;

        // Update is called once per frame
        void Update () {
            if (trackingClick) {
                timeSinceLastClick = timeSinceLastClick + Time.deltaTime;
                if (timeSinceLastClick > doubleClickTime) {
                    reset();
                }
            }
        }

        /// <summary>
        /// Example with 0.3 seconds: calls 0.2 s apart fire the event, while calls 0.4 s apart make
        /// the second one start a new wait.
        /// </summary>
        public void OnDetectClick() {
            if (trackingClick) {
                if (OnDoubleClick != null) {
                    OnDoubleClick.Invoke();
                }
                reset();
            } else {
                trackingClick = true;
            }
        }

        private void reset() {
            trackingClick = false;
            timeSinceLastClick = 0;
        }
    }
}
