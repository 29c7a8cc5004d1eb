/*
 * Handles a press on one option of a radial menu. The press marks the button as the menu's
 * selection, then runs either a prep-phase action on the connected action spot or the option's
 * callback, and finally asks the spawner to destroy the open menu. RadialMenu.SpawnButtons fills
 * in the fields when it creates the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Heist
{
    public class RadialButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Image icon;
        public Image overlay;
        public string title;
        public RadialMenu myMenu;
        public Interactable connectedInteractable;
        public bool isPrepPhase;
        public PrepActionSpot.ActionType actionType;

        public System.Action onClick;

        public void Update()
        {

        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The action runs on press, not on release; release only clears the selection.
            myMenu.selected = this;
            Task();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            myMenu.selected = null;
        }

        void Task()
        {
            if (isPrepPhase)
            {
                ActionSpotInteraction();                
            }
            else
            {
                NodeInteraction();
            }
            // This runs after either branch, including ActionType.Nothing, so any choice closes
            // the menu together with its buttons, which are its children.
            Manager<RadialMenuSpawner>.Instance.DeleteRadialMenu();
        }

        void ActionSpotInteraction()
        {
            // connectedInteractable must carry a PrepActionSpot component. Every branch passes the
            // recruit whose ID is CurrentSelectedRecruit, which is null if neither the roster nor
            // the dead list has that ID.
            PrepActionSpot ourSpot = connectedInteractable.GetComponent<PrepActionSpot>();
            switch (actionType)
            {
                case PrepActionSpot.ActionType.Robbing:
                    ourSpot.RobLocationWithRecruit(
                        Manager<RecruitController>.Instance.GetRecruitFromID(Manager<RecruitController>.Instance.CurrentSelectedRecruit));
                    break;
                case PrepActionSpot.ActionType.Scouting:
                    ourSpot.ScoutLocationWithRecruit(
                        Manager<RecruitController>.Instance.GetRecruitFromID(Manager<RecruitController>.Instance.CurrentSelectedRecruit));
                    break;
                case PrepActionSpot.ActionType.BuyEquipment:
                    ourSpot.BuyEquipmentWithRecruit(
                        Manager<RecruitController>.Instance.GetRecruitFromID(Manager<RecruitController>.Instance.CurrentSelectedRecruit));
                    break;
                case PrepActionSpot.ActionType.Roaming:
                    ourSpot.RoamDistrictwithRecruit(
                        Manager<RecruitController>.Instance.GetRecruitFromID(Manager<RecruitController>.Instance.CurrentSelectedRecruit));
                    break;
                case PrepActionSpot.ActionType.GatherinIntel:
                    ourSpot.GatherIntel(
                        Manager<RecruitController>.Instance.GetRecruitFromID(Manager<RecruitController>.Instance.CurrentSelectedRecruit));
                    break;
                case PrepActionSpot.ActionType.Nothing:
                    break;
                default:
                    break;

            }
        }

        void NodeInteraction()
        {
            // This is the option's callbackAction copied in by RadialMenu; it must be set for
            // menus outside the prep phase.
            onClick();
        }
    }
}
