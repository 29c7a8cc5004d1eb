/*
 * Passes one colour provider to each listed recolorable through SetColors.
 */
using UnityEngine;

namespace Heist.UI {
    public class ColorController : MonoBehaviour {
        [SerializeField] private RecruitRecolorable[] toUpdate;

        public void UpdateColors(RecruitColorProvider newColors) {
            if (toUpdate.Length > 0) {
                foreach (RecruitRecolorable recolorable in toUpdate) {
                    recolorable.SetColors(newColors);
                }
            }
        }
    }
}
