/*
 * A spot that offers robbing and scouting. Each one starts its timed action by locking the
 * recruit, setting the duration from one of the recruit's skills and registering the spot with
 * PrepLogic.
 */
using UnityEngine;

namespace Heist
{
    public class RobSpot : PrepActionSpot
    {
        public override bool TimeStep()
        {
            if (base.TimeStep())
            {
                return true;
            }
            return false;
        }

        public override void RobLocationWithRecruit(Recruit recruit)
        {
            base.RobLocationWithRecruit(recruit);
            Debug.Log("Robbing with: " + recruit.Name + " with ID: " + recruit.ID);
            LockRecruitToActionSpot(recruit);
            // The duration is 120 minutes, adjusted by 5 for each Brawl point away from 3: Brawl 5
            // gives 110 and Brawl 1 gives 130.
            requiredMinutes = (int)(robbingTime + (3f - recruit.Stats.Brawl) * 5f);
            // TimeStep completes only when the count equals requiredMinutes, so a duration of zero
            // or less is raised to 1.
            if (requiredMinutes <= 0)
            {
                requiredMinutes = 1;
            }
            Debug.Log(requiredMinutes);
            PrepLogic.Instance.AddTimeDependentAction(this);
        }

        public override void ScoutLocationWithRecruit(Recruit recruit)
        {
            base.ScoutLocationWithRecruit(recruit);
            LockRecruitToActionSpot(recruit);
            // The same rule applies with Stealth: Stealth 4 gives 100 - 5 = 95 minutes.
            requiredMinutes = (int)(scoutingTime + (3f - recruit.Stats.Stealth) * 5f);
            if (requiredMinutes <= 0)
            {
                requiredMinutes = 1;
            }
            Debug.Log(requiredMinutes);
            PrepLogic.Instance.AddTimeDependentAction(this);
        }

        // Performed after PlaceSpots are spawned
        public override void Setup(int connectedDistrict, float xCord, float zCord)
        {
            base.Setup(connectedDistrict, xCord, zCord);
            // The base Setup has already built the menu; this second call replaces options with
            // the same two actions.
            SetupInteractionMenu();
        }

        public override void SetupInteractionMenu()
        {
            // Sprites are loaded on first need from the Resources paths in LoadSprite.
            if (robSprite == null || scoutSprite == null)
            {
                LoadSprite();
            }
            options = new Action[2]
            {
                new Action(robColor, robSprite, robTitle, ActionType.Robbing),
                new Action(scoutColor, scoutSprite, scoutTitle, ActionType.Scouting)
            };  
        }

        private void LoadSprite()
        {
            robSprite = Resources.Load<Sprite>("PlaceActionsImages/rober-square");
            scoutSprite = Resources.Load<Sprite>("PlaceActionsImages/spy-square");
        }
    }
}
