/*
 * Fills the heat bar in proportion to heat over MaxHeat, mapped into 0.2 to 1 so that zero heat
 * still shows a fifth of the bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI {
	public class HeatElement : RecruitUIElement {
		[SerializeField] private Image heatBar;
		private static float fillRange { get { return (1f - minFillAmount); } }

		private const float minFillAmount = 0.2f;
		private const float maxFillAmount = 1f;

        public override void UpdateElement(Recruit target) {
            float normalisedHeat = target.Heat / Recruit.MaxHeat;
            // Half of MaxHeat gives 0.5 * 0.8 + 0.2 = 0.6.
            float fillAmount = (normalisedHeat * fillRange) + minFillAmount;
			heatBar.fillAmount = fillAmount;
        }
	}
}
