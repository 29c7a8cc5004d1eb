/*
 * Shows the busy overlay exactly while the recruit's state is Busy and hides it for every other
 * state.
 */
using UnityEngine;

namespace Heist.UI
{
    public class StatusElement : RecruitUIElement
    {
        [SerializeField] private GameObject busyOverlay;

        public override void UpdateElement(Recruit target)
        {
            if (target.CurrentState == RecruitState.Busy)
            {
                busyOverlay.SetActive(true);
            }
            else
            {
                busyOverlay.SetActive(false);
            }
        }
    }
}
