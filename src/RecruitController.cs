/*
 * Owns the player's roster and a separate list of dead recruits, and looks recruits up by ID
 * across both. Adding a recruit hooks its OnChanged event to the onRecruitUpdated Unity event and
 * raises onAddRecruit; moving a recruit to the dead list raises onRemoveRecruit. The
 * selected-recruit ID only accepts IDs that resolve to a recruit not in the Dead state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Heist
{
    public class RecruitController : Manager<RecruitController>
    {
        int currentSelectedRecruit;

        private List<Recruit> playerRoster = new List<Recruit>();

        public List<Recruit> PlayerRoster{ get { return playerRoster; } private set { playerRoster = value; } }
        
        List<RectTransform> recruitUIDisk = new List<RectTransform>();

        List<Recruit> deadRecruits = new List<Recruit>();

        [SerializeField]
        RecruitEvent onAddRecruit;
        [SerializeField]
        RecruitEvent onRemoveRecruit;
        [SerializeField]
        RecruitEvent onRecruitUpdated;

        int maxRecruitCount = 6;


        public int CurrentSelectedRecruit {  get { return currentSelectedRecruit; }
            // An unknown ID or a dead recruit's ID is ignored, and the previous selection stays.
            set {
                Recruit possibleGoodRec = GetRecruitFromID(value);
                if (possibleGoodRec != null)
                {
                    if (possibleGoodRec.CurrentState != RecruitState.Dead)
                    {
                        currentSelectedRecruit = value;
                    }
                }
            } }

        void Start()
        {
        }

        /// <summary>
        /// AddRecruitToRoster does not check this limit of 6, so callers check here first.
        /// </summary>
        public bool isFreeRosterSpots() {
            if(playerRoster.Count < maxRecruitCount)
            {
                return true;
            }
            return false;
        }

        public void AddRecruitToRoster(Recruit newRecruit) {
            playerRoster.Add(newRecruit);
            // The subscription stays in place after the recruit moves to the dead list.
            newRecruit.OnChanged += (target) => {
                if (onRecruitUpdated != null)
                {
                    onRecruitUpdated.Invoke(target);
                }
            };
            if (onAddRecruit != null)
            {
                onAddRecruit.Invoke(playerRoster[playerRoster.Count - 1]);
            }
        }

        public void MoveDeadRecruitToDeadRoster(int recruitID)
        {
            // The recruit is added to the dead list before it leaves the roster, so the later
            // lookups for the log and the event still find it there.
            deadRecruits.Add(GetRecruitFromID(recruitID));
            playerRoster.Remove(GetRecruitFromID(recruitID));
            Debug.Log("Adding: " + GetRecruitFromID(recruitID).Name + " to the death pool");
            if (onRemoveRecruit != null)
            {
                onRemoveRecruit.Invoke(GetRecruitFromID(recruitID));
            }
        }

        public Recruit GetRecruitFromID(int id)
        {
            // Searches the roster first, then the dead list, and returns null if neither holds the
            // ID.
            foreach (Recruit recruit in playerRoster)
            {
                if (recruit.ID == id)
                {
                    return recruit;
                }
            }

            foreach (Recruit recruit in deadRecruits)
            {
                if (recruit.ID == id)
                {
                    return recruit;
                }
            }

            return null;

        }

        public RectTransform GetRecruitUIDiskFromID(int id) {
            for (int i = 0; i < recruitUIDisk.Count; i++)
            {
                // UI disks are paired with roster entries by position, so recruitUIDisk[i] must
                // belong to playerRoster[i].
                if (playerRoster[i].ID == id)
                {
                    return recruitUIDisk[i];
                }
            }
            Debug.Log("Error: No recruit by that ID");
            return null;
        }

        public List<Recruit> GetDeadRecruits()
        {
            // Returns the controller's own list, so any changes the caller makes affect it.
            return deadRecruits;
        }
    }
}
