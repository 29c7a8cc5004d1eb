/*
 * Shows a recruit's mission progress as a bar fill of elapsed over required minutes, and reads it
 * again every frame while a mission is running. With no recruit or no mission the bar stays full.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI
{
    public class TimeElement : RecruitUIElement
    {
        [SerializeField] private Image timeBar;

        private Recruit currentTarget = null;

        public override void UpdateElement(Recruit target)
        {
            if (currentTarget != target)
            {
                currentTarget = target;
            }
            if(currentTarget == null ||currentTarget.CurrentMission == null)
            {
                timeBar.fillAmount = 1;
                return;
            }

            // The casts make the division fractional, so 30 of 120 minutes gives 0.25.
            timeBar.fillAmount = (float)currentTarget.CurrentMission.CurrentMinutes / (float)currentTarget.CurrentMission.RequiredMinutes;
        }

        void Start()
        {
            timeBar.fillAmount = 1;
        }
        void Update()
        {
            if (currentTarget != null && currentTarget.CurrentMission != null)
            {
                UpdateElement(currentTarget);
            }
        }
    }
}
