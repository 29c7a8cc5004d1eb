using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    /// <summary>
    /// One panel is reused for every turn report. It is filled in place and shown or hidden by
    /// toggling its GameObject.
    /// </summary>
    public class OutcomeDisplay : Manager<OutcomeDisplay>
    {
        // ACTION TAKEN
        /// <summary>
        /// The name of the recruit  performing the action
        /// </summary>
        Text recruitName;

        /// <summary>
        /// The name of the place where the action is taken
        /// </summary>
        Text placeName;

        /// <summary>
        /// The name of the action being taken
        /// </summary>
        Text actionPerformed;

        /// <summary>
        /// The outcome of that action
        /// </summary>
        Text outcome;

        /// <summary>
        /// The change to the recruit's heat
        /// </summary>
        Text recruitHeat;

        /// <summary>
        /// The change to the recruit's state
        /// </summary>
        Text recruitState;

        /// <summary>
        /// The change to the spot's preparedness
        /// </summary>
        Text preparedness;

        /// <summary>
        /// The change in security on the district
        /// </summary>
        Text districtSecurity;

        /// <summary>
        /// The new location the recruit is stored in
        /// </summary>
        Text districtNewLocation;


        // BANK ACCOUNTS
        /// <summary>
        /// The change in the amount of money
        /// </summary>
        Text resourcesMoney;

        /// <summary>
        /// The change in the amount of reputation
        /// </summary>
        Text resourcesRep;  


        // Start is called before the first frame update
        void Start()
        {
            // GET THE OBJECTS WE NEED
            Transform thingsToSet = transform.Find("Input");
            // Find matches only direct children of "Input" by exact name, so a renamed or moved
            // child returns null and this line throws.
            recruitName = thingsToSet.Find("RecruitName").GetComponent<Text>();
            placeName = thingsToSet.Find("PlaceName").GetComponent<Text>();
            actionPerformed = thingsToSet.Find("ActionPerformed").GetComponent<Text>();
            outcome = thingsToSet.Find("Outcome").GetComponent<Text>();
            recruitHeat = thingsToSet.Find("Heat").GetComponent<Text>();
            recruitState = thingsToSet.Find("State").GetComponent<Text>();
            preparedness = thingsToSet.Find("Preparedness").GetComponent<Text>();
            districtSecurity = thingsToSet.Find("Security").GetComponent<Text>();
            districtNewLocation = thingsToSet.Find("NewLocation").GetComponent<Text>();
            resourcesMoney = thingsToSet.Find("Money").GetComponent<Text>();
            resourcesRep = thingsToSet.Find("Reputation").GetComponent<Text>();

            // The panel is hidden only after the lookups. ShowReport writes to these cached
            // fields, so the object must start active and Start must have run before the first
            // report, or the fields are still null.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Show the outcome of a turn
        /// </summary>
        /// <param name="recruitname">the name of the recruit undertaking the action</param>
        /// <param name="placename">the name of the place where the action is taking place</param>
        /// <param name="actionperformed">a description of the action taken</param>
        /// <param name="newOutcome">a description of the outcome</param>
        /// <param name="heat">the change in heat for the recruit</param>
        /// <param name="state">the new state the recruit is in</param>
        /// <param name="prepared">the change of preparedness on the spot</param>
        /// <param name="security">the change in security on the district</param>
        /// <param name="newLocation">the new place the recruit is maintained in</param>
        /// <param name="money">the change in the number of mission bucks we have</param>
        /// <param name="rep">the change in the reputation of the team</param>
        public void ShowReport(string recruitname, string placename, string actionperformed, string newOutcome, int heat, string state, int prepared, int security, string newLocation, int money, int rep, int recruitId, int districtID, PrepActionSpot actionSpot)
        {
            recruitName.text = recruitname;
            placeName.text = placename;
            actionPerformed.text = actionperformed;
            outcome.text = newOutcome;

            // Shows the stored heat minus the change, then the signed change. A stored 7 with heat
            // 3 gives "4 + 3".
            recruitHeat.text = (Manager<RecruitController>.Instance.GetRecruitFromID(recruitId).Heat - heat).ToString() + FormatChange(heat);
            recruitState.text = state;

            // SPOTS
            preparedness.text = (actionSpot.preparedness - prepared).ToString() + FormatChange(prepared);

            // DISTRICT
            districtSecurity.text = ((Manager<DistrictController>.Instance.GetDistrictFromID(districtID).GetSecurityLevel() - security)).ToString() + FormatChange(security);
            districtNewLocation.text = newLocation;


            // RESOURCES
            resourcesMoney.text = (Manager<PlayerResources>.Instance.GetMoney() - money).ToString() + FormatChange(money);
            // Money above and reputation here follow the same stored-minus-change pattern. A
            // stored 50 with rep -10 gives "60 - 10".
            resourcesRep.text = (Manager<PlayerResources>.Instance.GetRep() - rep).ToString() + FormatChange(rep);

            Show();
        }


        /// <summary>
        /// Formats a change as a signed, coloured suffix
        /// </summary>
        /// <param name="thingToEvaluate">the thing to build a message for</param>
        /// <returns></returns>
        private string FormatChange(int thingToEvaluate)
        {
            string message = string.Empty;

            // Zero gets a plain " ~" with no colour.
            if (thingToEvaluate == 0)
            {
                message = " ~";
            }
            else if (thingToEvaluate < 0)
            {
                // The value is widened to long before negating, because negating int.MinValue
                // overflows back to itself.
                message = " <color=red>- " + (-(long)thingToEvaluate).ToString() + "</color>";
            }
            else
            {
                // The colour tags render only where rich text is enabled on the target Text.
                message = " <color=green>+ " + thingToEvaluate.ToString() + "</color>";
            }

            return message;
        }


        /// <summary>
        /// Show the outcome display
        /// </summary>
        void Show()
        {
            gameObject.SetActive(true);
        }


        /// <summary>
        /// Close the display
        /// </summary>
        public void CloseReport()
        {
            // Start runs once, so the cached fields stay set for the next report after closing.
            gameObject.SetActive(false);
        }
    }
}
