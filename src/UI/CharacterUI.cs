/*
 * Holds the recruit this panel shows and passes it to onUpdateElements whenever the target is set
 * or a refresh is asked for. Display also fires onShowUI, and Start sends a target assigned before
 * the panel started.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Heist.UI {
    public class CharacterUI : MonoBehaviour {
        [SerializeField] private RecruitEvent onUpdateElements;
        [SerializeField] private UnityEvent onShowUI;

        public Recruit Target {
            get;
            set;
        }

        // Use this for initialization
        void Start () {
            // Checking Target keeps listeners from receiving null when no recruit was set yet.
            if (onUpdateElements != null && Target != null) {
                onUpdateElements.Invoke(Target);
            }
        }
        
        /// <summary>
        /// Refreshes the elements without firing onShowUI, unlike Display.
        /// </summary>
        public void SetTarget(Recruit target) {
            Target = target;
            if (onUpdateElements != null) {
                onUpdateElements.Invoke(Target);
            }
        }

        public void Display(Recruit target) {
            Target = target;
            if (onUpdateElements != null) {
                onUpdateElements.Invoke(Target);
            }
            if (onShowUI != null) {
                onShowUI.Invoke();
            }
        }

        public void UpdateElements() {
            if (onUpdateElements != null) {
                onUpdateElements.Invoke(Target);
            }
        }
    }
}
