/*
 * A message box that moves under a given transform, centres on its anchor, takes selection focus
 * and, on Dismiss, runs an optional callback before hiding.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace Heist.UI {
    [RequireComponent(typeof(RectTransform))]
    public class Modal : MonoBehaviour {
        [SerializeField]
        private EventSystem eventSystem;
        
        private RectTransform transform;
        private Action onDismissed;
        private void OnEnable () {
            transform = GetComponent<RectTransform>();
            // Replaces the serialized reference with the scene object named EventSystem each time
            // the modal is enabled.
            eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        }

        public void Show (String message, Transform at) {
            Show(message, at, null);
        }

        public void Show (String message, Transform at, Action callback) {
            // Activating first runs OnEnable, which fills transform and eventSystem before they
            // are used below.
            gameObject.SetActive(true);
            eventSystem.SetSelectedGameObject(gameObject);
            transform.SetParent(at);
            transform.anchoredPosition = Vector2.zero;
            // Set once reparented: under a hidden marker the message would not be found.
            GetComponentInChildren<Text>().text = message;
            onDismissed = callback;
        }

        private void Hide () {
            gameObject.SetActive(false);
        }

        public void Dismiss () {
            if (onDismissed != null) {
                onDismissed();
            }
            Hide();
        }
    }
}
