/*
 * Opens or closes a radial menu of actions when its object is clicked. Each Action carries a
 * colour, sprite and title, plus either a prep action type or a callback; the third constructor
 * also sets an overlay sprite. options is the public array of these actions. ShowMenu keeps the
 * spawned menu in rm and uses the show flag to choose between spawning and deleting.
 */
using UnityEngine;

namespace Heist {
    public class Interactable : MonoBehaviour {

        [System.Serializable]
        public class Action {

            public Action(Color newColor, Sprite newSprite, string newTitle, PrepActionSpot.ActionType newActionType) {
                color = newColor;
                sprite = newSprite;
                title = newTitle;
                actionType = newActionType;
            }

            public Action(Color newColor, Sprite newSprite, string newTitle, System.Action callback) {
                color = newColor;
                sprite = newSprite;
                title = newTitle;
                callbackAction = callback;
            }

            public Action(Color newColor, Sprite newSprite, Sprite newOverlay, string newTitle, System.Action callback) {
                color = newColor;
                sprite = newSprite;
                title = newTitle;
                callbackAction = callback;
                overlay = newOverlay;
            }

            public Color color;
            public Sprite sprite;
            public Sprite overlay;
            public string title;
            public PrepActionSpot.ActionType actionType;
            public System.Action callbackAction;
        }

        public Action[] options;

        private RadialMenu rm;
        public bool show;
        public bool isPrepPhase = true;

        public void ShowMenu() {

            // The menu may be gone already: a button or another spot's menu destroys it.
            if (!show || rm == null) {
                rm = Manager<RadialMenuSpawner>.Instance.SpawnMenu(this);
                show = true;
            } else if(rm.selected == null) {
                Manager<RadialMenuSpawner>.Instance.DeleteRadialMenu();
                show = false;
            }
        }

        /// <summary>
        /// A click on the object opens or closes its menu.
        /// </summary>
        void OnMouseDown() {
            ShowMenu();
        }

        /// <summary>
        /// Virtual and empty here, so a subclass can override it.
        /// </summary>
        public virtual void SetupInteractionMenu() {
        }
    }
}
