using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI
{
    /// <summary>
    /// Panel with a finished mission's result: name, success or failure, money won, heat gained and
    /// each recruit's state.
    /// </summary>
    public class OutcomeReport : Manager<OutcomeReport>
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private Text missionName;
        [SerializeField] private Text result;
        [SerializeField] private Text money;
        [SerializeField] private Text heat;
        [SerializeField] private Text recruits;

        public void DisplayOutcome(Outcome outcome)
        {
            missionName.text = outcome.mission.Name;
            result.text = outcome.isSuccess ? "<color=green>Success</color>" : "<color=red>Failure</color>";
            // Only a success pays the reward.
            money.text = (outcome.isSuccess ? outcome.mission.RewardMoney : 0).ToString();
            heat.text = "+" + outcome.heat;
            string states = string.Empty;
            foreach (Recruit recruit in outcome.mission.roster)
            {
                states += recruit.Name.NoNickname + ": " + recruit.CurrentState + "\n";
            }
            recruits.text = states.TrimEnd('\n');
            panel.SetActive(true);
        }

        public void Close()
        {
            panel.SetActive(false);
        }
    }
}
