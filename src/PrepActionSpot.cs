/*
 * A place on the map where a recruit carries out one timed action: robbing, scouting, buying
 * equipment, roaming the district or gathering intel. A subclass's action method records the
 * action and the recruit. TimeStep counts minutes up to requiredMinutes, and then ActionCompleted
 * shows a modal whose callback is OutcomeCalculation. That method rolls against a bar built from
 * district security, recruit heat and the spot's preparedness, and the success or failure handler
 * for the action applies heat, security, money, reputation or intel while feeding the same numbers
 * to OutcomeReportGenerator. ClearUpActionSpot then shows the report and resets the spot.
 */
using System;
using UnityEngine;

namespace Heist
{
    public class PrepActionSpot : Interactable, ITimeAction
    {
        public enum ActionType
        {
            Robbing,
            Scouting,
            BuyEquipment,
            Roaming,
            GatherinIntel,
            Nothing
        }
        protected int robbingTime = 120;
        protected int scoutingTime = 100;
        protected int equipmentTime = 60;
        protected int roamDistrict = 90;
        protected int gahterIntelTime = 100;

        /// <summary>
        /// Advanced by TimeStep and reset to zero each time the action completes.
        /// </summary>
        public int currentMinutes;
        /// <summary>
        /// Starts at 1; RobSpot's action methods set it to the action's duration before adding the
        /// spot to PrepLogic's time-dependent actions.
        /// </summary>
        public int requiredMinutes = 1;

        // The reward for a reputation changes are fairly small so the player is gated progressing too fast the levels. No amont of this will get you instantly to the next level

        protected int reputationGainedForSuccess = 1;

        /// <summary>
        /// The success values are reused by the failure handlers, so changing one also changes what
        /// a failed robbing or intel attempt costs.
        /// </summary>
        protected int successRobbingHeat = 20;
        protected int successRobbingSecurity = 20;

        /// <summary>
        /// Thresholds for the second roll in FailedRobbing, checked in ascending order so that each
        /// one covers only the range above the previous threshold.
        /// </summary>
        protected int barToOvercomeBeforeDeath = 20;
        protected int barToOvercomeBeforeArrested = 30;
        protected int barToOvercomeBeforeGainingHeat = 50;

        protected int successScoutingHeat = 10;
        protected int successScoutPreparedness = 15;

        protected int successRoamingHeat = -30;

        protected int successBuyEquipmentHeat = 5;

        protected int successGatheringIntelHeat = 10;
        protected int successGatheringIntelSecurity = 10;


        /// <summary>
        /// Base value of the bar before district security and recruit heat are added in
        /// OutcomeCalculation.
        /// </summary>
        protected int standardDifficulty = 5;

        protected Color robColor = Color.red;
        protected string robTitle = "Rob Place";
        protected Sprite robSprite;

        protected Color scoutColor = Color.blue;
        protected string scoutTitle = "Scout Place";
        protected Sprite scoutSprite;

        protected Color buyEqupmentColor = Color.green;
        protected string buyEquipmentTitle = "Buy Equipment";
        protected Sprite buyEquipmentSprite;

        protected Color reconDistrictColor = Color.yellow;
        protected string reconDistrictTitle = "Recon District";
        protected Sprite reconDistrictSprite;

        protected Color intelColor = Color.blue;
        protected string intelTitle = "Gather Intel";
        protected Sprite intelSprite;

        //Use Int instead of Recruit/Character to be Save-Friendly
        protected int recruitId;

        /// <summary>
        /// Nothing means no action is pending; ClearUpActionSpot returns to it after every outcome.
        /// </summary>
        protected ActionType currentAttemptedAction = ActionType.Nothing;
        protected int connectedDistrictID;

        public bool isCurrentlyBeingUsed { get; set; }
        /// <summary>
        /// Subtracted from the bar; successful scouting raises it, and the next OutcomeCalculation
        /// uses it up.
        /// </summary>
        public int preparedness { get; protected set; }

        public void ActionCompleted()
        {
            string message = string.Empty;
            switch (currentAttemptedAction)
            {
                case ActionType.Robbing:
                    message = "Robbing done, boss!";
                    break;
                case ActionType.Scouting:
                    message = "Scouting done, boss!";
                    break;
                case ActionType.BuyEquipment:
                    message = "Ready to buy equipment, boss!";
                    break;
                case ActionType.Roaming:
                    message = "Done roaming the district, boss!";
                    break;
                case ActionType.GatherinIntel:
                    message = "Done visiting the casino, Mateyboy!";
                    break;
                case ActionType.Nothing:
                    break;
                default:
                    break;
            }

            // The recruit's UI disk transform and OutcomeCalculation go to the modal, so the roll
            // happens through that callback and not here; for Nothing the message stays empty.
            Manager<UI.UIManager>.Instance.DisplayModal(message, Manager<UI.UIManager>.Instance.GetTransformOfUIDisks(recruitId),OutcomeCalculation);
        }
        public void LockRecruitToActionSpot(Recruit recruit)
        {
            // Marks the recruit busy, ties it to this spot and marks the spot in use;
            // ReturnRecruitToNormal undoes all three changes.
            recruit.CurrentState = RecruitState.Busy;
            recruit.currentConnectedActionSpot = this;
            isCurrentlyBeingUsed = true;
        }
        public void ReturnRecruitToNormal()
        {
            // Looks the recruit up by the stored ID, so it must run before ClearUpActionSpot
            // replaces recruitId.
            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).currentConnectedActionSpot = null;
            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).CurrentState = RecruitState.Normal;
            isCurrentlyBeingUsed = false;
        }
        protected void OutcomeCalculation()
        {
            //The roll (calculating with Heat, preparedness and Skills)
            Manager<OutcomeReportGenerator>.Instance.GeneralInfo(recruitId,this,currentAttemptedAction);
            // Unity's integer Random.Range leaves out the maximum, so the roll is 0 to 98; the
            // report was started just above so the handlers can fill it in.
            int roll = UnityEngine.Random.Range(0, 99);
            //The Standard Bar plus/minus further changes
            int bar = (int)Mathf.Clamp(standardDifficulty + Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).GetSecurityLevel() + Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).Heat - preparedness, 0, 99);
            // Worked bar: difficulty 5 plus security 20 plus heat 30 minus preparedness 15 gives
            // 40. Preparedness is zeroed right after the bar is built, so a scouting bonus counts
            // toward one attempt only.
            preparedness = 0;

            switch (currentAttemptedAction)
            {
                case ActionType.Robbing:
                    // Stealth adds twice its value to the roll, so stealth 3 turns a roll of 40
                    // into 46.
                    roll += (int)Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).Stats.Stealth * 2;
                    break;
                case ActionType.Scouting:
                    break;
                case ActionType.BuyEquipment:
                    // The subtraction comes after the clamp, so the bar can fall below zero here.
                    bar = bar - 50; // bar is really low, making this action spot nearly always succeed
                    roll += 20;
                    break;
                case ActionType.Roaming:
                    bar = bar - 50; // bar is really low, making this action spot nearly always succeed
                    roll += 20;  // roll is plenty high to make getting a new location a mostly automatic process.
                    break;
                case ActionType.GatherinIntel:
                    // This also comes after the clamp: a clamped bar of 5 becomes -5.
                    bar = bar - 10;
                    break;
                default:
                    break;
            }
            UnityEngine.Debug.Log("Roll was: " + roll + " and bar was: " + bar);
            // Success needs the roll strictly above the bar; with bar 40, a roll of 40 fails and
            // 41 succeeds.
            if (roll > bar) // Did we succeed with this action?
            {
                SuccessfulAction();
            }
            else // Nope!
            {
                FailedAction();
            }
            // Runs after the handlers, which read recruitId and currentAttemptedAction before this
            // method resets them.
            ClearUpActionSpot();
        }
        protected float CalculateTeamCut()
        {
            float teamCut = 0;

            // Sums the InitialCost of the recruits found at IDs 0 to 3; an ID for which
            // GetRecruitFromID returns null is skipped.
            for (int i = 0; i < 4; i++)
            {
                if (Manager<RecruitController>.Instance.GetRecruitFromID(i) != null)
                {
                    teamCut += Manager<RecruitController>.Instance.GetRecruitFromID(i).InitialCost;
                }
            }
            UnityEngine.Debug.Log("Team cut was: " + teamCut);
            return teamCut;
        }
        protected void ClearUpActionSpot()
        {
            // GeneralInfo has still been called for a purchase, and those values stay in
            // OutcomeReportGenerator until the next report overwrites them.
            if (currentAttemptedAction != ActionType.BuyEquipment) // Do not display report when purchasing equipment
            {
                Manager<OutcomeReportGenerator>.Instance.ShowReport(); // Give the report
            }
            recruitId = 5;
            currentAttemptedAction = ActionType.Nothing;
        }

        protected void SuccessfulAction()
        {
            // The recruit is released before the outcome is applied, so a successful action always
            // leaves it Normal.
            ReturnRecruitToNormal();
            Manager<OutcomeReportGenerator>.Instance.Outcome("<color=green>Success</color>");

            switch (currentAttemptedAction)
            {
                case ActionType.Robbing:
                    SuccessfulRobbing();
                    break;

                case ActionType.Scouting:
                    SuccessfulScouting();
                    break;

                case ActionType.BuyEquipment:
                    SuccessfulBuyEquipment();
                    break;

                case ActionType.Roaming:
                    SuccessfulRoaming();
                    break;
                case ActionType.GatherinIntel:
                    SuccessfulGatheringIntel();
                    break;
                default:
                    break;
            }
        }

        protected void FailedAction()
        {
            // Releasing sets the recruit to Normal first; FailedRobbing may then set Dead, and
            // that later write is the one that stays.
            ReturnRecruitToNormal();
            Manager<OutcomeReportGenerator>.Instance.Outcome("<color=red>Failure</color>");
            switch (currentAttemptedAction)
            {
                case ActionType.Robbing:
                    FailedRobbing();
                    break;

                case ActionType.Scouting:
                    FailedScouting();
                    break;

                case ActionType.BuyEquipment:
                    FailedBuyEquipment();
                    break;

                case ActionType.Roaming:
                    FailedRoaming();
                    break;
                case ActionType.GatherinIntel:
                    FailedGatheringIntel();
                    break;
                default:
                    break;
            }

        }

        protected void SuccessfulRobbing()
        {
            // With integer arguments, Random.Range gives 90 to 109 here.
            int richnessRandomness = UnityEngine.Random.Range(90, 110);

            // Example: richness 10, randomness 100 and a team cut of 0.2 give 10 × 100 × 0.8 =
            // 800.
            int moneyGain = (int)(Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).GetRichnessLevel() * richnessRandomness * (1 - CalculateTeamCut()));

            // Report values are set before the changes are applied, and a robbing always reports
            // No new location.
            Manager<OutcomeReportGenerator>.Instance.DiscrictChanges(successRobbingSecurity, false, connectedDistrictID);
            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successRobbingHeat);
            Manager<OutcomeReportGenerator>.Instance.PlayerResourcesChanges(moneyGain, reputationGainedForSuccess);

            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successRobbingHeat);
            Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).ChangeSecurity(successRobbingSecurity);
            // Money goes straight to PlayerResources, not through PlayerAccountant.AddIncome, so
            // it is not part of the income totals that set reputation.
            Manager<PlayerResources>.Instance.ChangeMoney(moneyGain);
            Manager<PlayerResources>.Instance.ChangeRep(reputationGainedForSuccess);
        }

        protected void SuccessfulScouting()
        {
            Manager<OutcomeReportGenerator>.Instance.ActionSpotChanges(successScoutPreparedness);
            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successScoutingHeat);
            Manager<OutcomeReportGenerator>.Instance.PlayerResourcesChanges(0, reputationGainedForSuccess);

            Manager<PlayerResources>.Instance.ChangeRep(reputationGainedForSuccess);
            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successScoutingHeat);
            // Added after OutcomeCalculation zeroed preparedness, so the bonus waits for the next
            // attempt at this spot, and repeated scouting stacks it.
            preparedness += successScoutPreparedness;
        }

        protected virtual void SuccessfulBuyEquipment()
        {
            // Virtual, so a spot that sells equipment can replace it; here it only releases the
            // recruit again.
            ReturnRecruitToNormal();
        }

        protected void SuccessfulRoaming()
        {
            // Reducing heat of Recruit
            // Grant Rep

            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successRoamingHeat);
            Manager<OutcomeReportGenerator>.Instance.PlayerResourcesChanges(0, reputationGainedForSuccess);
            // RevealNewLocation's bool result becomes the report's Yes or No, and security is
            // reported as unchanged.
            Manager<OutcomeReportGenerator>.Instance.DiscrictChanges(0, Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).RevealNewLocation(),connectedDistrictID);

            Manager<PlayerResources>.Instance.ChangeRep(reputationGainedForSuccess);
            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successRoamingHeat);
        }
        protected void SuccessfulGatheringIntel()
        {
            // Increasing heat of Recruit
            // Increasing Security of district
            // Grant intel

            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successGatheringIntelHeat);
            Manager<OutcomeReportGenerator>.Instance.DiscrictChanges(successGatheringIntelSecurity, false, connectedDistrictID);

            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successGatheringIntelHeat);
            Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).ChangeSecurity(successGatheringIntelSecurity);
            // Intel rises by one per success; ShadyBookIntel shows one panel per point.
            Manager<PlayerResources>.Instance.ChangeIntel(1);
        }

        protected void FailedRobbing()
        {
            // A fresh roll of 0 to 98, separate from the success roll.
            int roll = UnityEngine.Random.Range(0, 99);

            // 0 to 19 kills the recruit, 20 to 29 and 30 to 49 both add robbing heat and security,
            // and 50 and above changes nothing.
            if (roll < barToOvercomeBeforeDeath) // Oops, something went very bad for the recruit!
            {
                Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Dead, 0);
                // The report is told Dead, which RecruitChanges shows in red.
                Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).CurrentState = RecruitState.Dead;
            }
            else if (roll < barToOvercomeBeforeArrested) // Player got arrested!
            {
                Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successRobbingHeat);
                Manager<OutcomeReportGenerator>.Instance.DiscrictChanges(successRobbingSecurity, false, connectedDistrictID);

                Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successRobbingHeat);
                Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).ChangeSecurity(successRobbingSecurity);
            }
            else if (roll < barToOvercomeBeforeGainingHeat) // Player got heat!
            {
                Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successRobbingHeat);
                Manager<OutcomeReportGenerator>.Instance.DiscrictChanges(successRobbingSecurity, false, connectedDistrictID);

                Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successRobbingHeat);
                Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).ChangeSecurity(successRobbingSecurity);
            }
            else // What? Nothing happened! How COOL is that!
            {
                // The report gets heat 0, and the recruit and district are left unchanged.
                Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, 0);
            }
        }
        protected void FailedScouting()
        {
            // Nothing
            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, 0);
        }

        protected void FailedBuyEquipment()
        {
            // Nothing
            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, 0);
        }

        protected void FailedRoaming()
        {
            // Nothing
            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, 0);
        }
        /// <summary>
        /// A failed intel attempt costs the same heat and security as a successful one but grants
        /// no intel.
        /// </summary>
        protected void FailedGatheringIntel()
        {
            //The player gets heat for sneaking into a casino

            Manager<OutcomeReportGenerator>.Instance.RecruitChanges(RecruitState.Normal, successGatheringIntelHeat);
            Manager<OutcomeReportGenerator>.Instance.DiscrictChanges(successGatheringIntelSecurity, false, connectedDistrictID);

            Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).ChangeHeat(successGatheringIntelHeat);
            Manager<DistrictController>.Instance.GetDistrictFromID(connectedDistrictID).ChangeSecurity(successGatheringIntelSecurity);
        }

        public virtual void RobLocationWithRecruit(Recruit recruit)
        {
            // Only records the action and the recruit; RobSpot's override also locks the recruit,
            // sets requiredMinutes and registers the spot with PrepLogic.
            currentAttemptedAction = ActionType.Robbing;
            recruitId = recruit.ID;
        }
        public virtual void ScoutLocationWithRecruit(Recruit recruit)
        {
            currentAttemptedAction = ActionType.Scouting;
            recruitId = recruit.ID;
        }

        public virtual void BuyEquipmentWithRecruit(Recruit recruit)
        {
            currentAttemptedAction = ActionType.BuyEquipment;
            recruitId = recruit.ID;
        }
        public virtual void RoamDistrictwithRecruit(Recruit recruit)
        {
            currentAttemptedAction = ActionType.Roaming;
            recruitId = recruit.ID;
        }
        public virtual void GatherIntel(Recruit recruit)
        {
            currentAttemptedAction = ActionType.GatherinIntel;
            recruitId = recruit.ID;
        }
        /// <summary>
        /// xCord and zCord are not used here.
        /// </summary>
        public virtual void Setup(int connectedDistrict, float xCord, float zCord)
        {
            // Stored ID that OutcomeCalculation and the handlers use to look up the district.
            connectedDistrictID = connectedDistrict;
            SetupInteractionMenu();
        }

        public virtual bool TimeStep()
        {
            // The test is for equality, so requiredMinutes must be at least 1 or the count would
            // pass it without completing.
            currentMinutes++;
            if (currentMinutes == requiredMinutes)
            {
                // Fires on the requiredMinutes-th step, for example the 120th for a duration of
                // 120, and the counter then resets so the spot can be used again.
                ActionCompleted();
                currentMinutes = 0;
                return true;
            }
            return false;
        }

    }
}
