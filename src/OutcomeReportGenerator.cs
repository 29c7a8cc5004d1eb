/*
 * Collects the pieces of one action's outcome report through separate calls, then hands them all
 * to OutcomeDisplay in a single ShowReport call. Callers fill it in stages: GeneralInfo first,
 * then any of the change methods and Outcome, then ShowReport, which resets most fields so the
 * next report starts blank. A field that an action never sets shows its cleared value, zero or
 * empty.
 */
namespace Heist
{
    public class OutcomeReportGenerator : Manager<OutcomeReportGenerator>
    {
        private string recruitName;
        private string placeName;
        private string actionPerformed;
        private string recruitState;
        private string districtNewLocation;
        private string outcome;

        private int recruitID;
        private int districtID;
        private int recruitHeat;
        private int districtSecurity;
        private int actionSpotPreparedness;
        private int resourcesMoney;
        private int resourcesReputation;

        private PrepActionSpot actionSpot;
        public void GeneralInfo(int newRecruitID, PrepActionSpot newActionSpot, PrepActionSpot.ActionType actionType)
        {
            recruitID = newRecruitID;

            actionSpot = newActionSpot;

            // The nickname is read once, here, so a recruit with this ID must exist when the
            // report is started.
            recruitName = RecruitController.Instance.GetRecruitFromID(recruitID).Name.Nickname;

            placeName = actionSpot.name;
            actionPerformed = actionType.ToString();

        }
        public void RecruitChanges(RecruitState newRecruitState, int heatChanges)
        {
            if (newRecruitState == RecruitState.Normal)
            {
                recruitState = newRecruitState.ToString();
            }
            else
            {
                // Any state other than Normal, such as Dead, is wrapped in Unity rich-text tags so
                // it shows in red.
                recruitState = "<color=red>" + newRecruitState.ToString() + "</color>";
            }
            recruitHeat = heatChanges;
        }
        public void ActionSpotChanges(int preparedness)
        {
            actionSpotPreparedness = preparedness;
        }
        public void Outcome(string theOutcome)
        {
            outcome = theOutcome;
        }
        public void DiscrictChanges(int securityChange, bool newLocation, int newDistrictID)
        {
            districtID = newDistrictID;
            districtSecurity = securityChange;
            // A ready-made coloured Yes or No is stored instead of the bool, so the display only
            // has to print it.
            if (newLocation)
            {
                districtNewLocation = "<color=green>Yes</color>";
            }
            else
            {
                districtNewLocation = "<color=red>No</color>";
            }
        }
        public void PlayerResourcesChanges(int money, int rep)
        {
            resourcesMoney = money;
            resourcesReputation = rep;
        }
        public void ShowReport()
        {
            OutcomeDisplay.Instance.ShowReport(
                recruitName,
                placeName,
                actionPerformed,
                outcome,
                recruitHeat,
                recruitState,
                actionSpotPreparedness,
                districtSecurity,
                districtNewLocation,
                resourcesMoney,
                resourcesReputation,
                recruitID,
                districtID,
                actionSpot);
            // Fields are cleared only after the display has received their values.
            ClearStrings();
        }
        private void ClearStrings()
        {
            // outcome, recruitID, districtID and actionSpot are not reset here; they keep the last
            // report's values until the next GeneralInfo, Outcome or DiscrictChanges call
            // overwrites them.
            recruitName = string.Empty;
            placeName = string.Empty;
            actionPerformed = string.Empty;
            recruitHeat = 0;
            recruitState = string.Empty;
            actionSpotPreparedness = 0;
            districtSecurity = 0;
            districtNewLocation = string.Empty;
            resourcesMoney = 0;
            resourcesReputation = 0;
        }
    }
}
