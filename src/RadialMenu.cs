using UnityEngine;

namespace Heist
{
    /// <summary>
    /// Lays out one button per option of an interactable in an even circle around the menu origin.
    /// </summary>
    public class RadialMenu : MonoBehaviour
    {
        public RadialButton buttonPrefab;

        public RadialButton selected = null;

        /// <summary>
        /// Radius of the circle in local units.
        /// </summary>
        float DistanceFromClick = 50;

        public void SpawnButtons(Interactable interactable)
        {
            for (int i = 0; i < interactable.options.Length; i++)
            {
                var newButton = Instantiate(buttonPrefab);
                newButton.transform.SetParent(transform, false);

                // Figure out where to put the button
                // The angle it's at around the circle
                float radians = i * 2 * Mathf.PI / interactable.options.Length;

                // Calculating correct y and x coodrinates from the radians of the currently relevant circle
                float x = Mathf.Sin(radians);
                // Sin for x and cos for y put option 0 straight up and go clockwise; with 4
                // options they sit at up, right, down and left.
                float y = Mathf.Cos(radians);

                // Put the button in the right place
                // Magic number is how far the buttons should be from the 0,0
                newButton.transform.localPosition = new Vector3(x, y, 0) * DistanceFromClick;

                newButton.icon.sprite = interactable.options[i].sprite;

                // Give the button the right title
                newButton.title = interactable.options[i].title;

                //Set action type:
                newButton.actionType = interactable.options[i].actionType;

                newButton.connectedInteractable = interactable;
                // This copied flag decides whether the button acts on the action spot or runs its
                // callback.
                newButton.isPrepPhase = interactable.isPrepPhase;

                // Make the button do what it shold
                newButton.onClick = interactable.options[i].callbackAction;

                // Without an overlay sprite the prefab's own overlay stays as it is.
                if (interactable.options[i].overlay != null)
                {
                    newButton.overlay.sprite = interactable.options[i].overlay;
                }

                // Set which raidal menu the button is part of
                newButton.myMenu = this;
            }
        }
    }
}
