/*
 * Keeps at most one radial menu open: spawning creates a new menu at the mouse's screen position
 * and destroys the previous one, and DeleteRadialMenu closes whichever menu is current.
 */
using UnityEngine;

namespace Heist
{
    public class RadialMenuSpawner : Manager<RadialMenuSpawner>
    {
        public RadialMenu menuPrefab;

        public RadialMenu currentRaidialMenu;

        public RadialMenu SpawnMenu(Interactable interactable)
        {
            var radialMenu = Instantiate(menuPrefab);

            // The new menu is instantiated before the old one is deleted, so currentRaidialMenu
            // still points at the old menu here.
            if (currentRaidialMenu != null)
            {
                DeleteRadialMenu();
            }

            currentRaidialMenu = radialMenu;
            radialMenu.transform.SetParent(transform, false);
            radialMenu.transform.position = Input.mousePosition;

            radialMenu.SpawnButtons(interactable);
            return radialMenu;
        }

        public void DeleteRadialMenu()
        {
            if (currentRaidialMenu != null)
            {
                Destroy(currentRaidialMenu.gameObject);
                currentRaidialMenu = null;
            }
        }
    }
}
