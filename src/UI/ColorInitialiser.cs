/*
 * Applies the serialized colour set to the listed recolorables once, in Start.
 */
using UnityEngine;

namespace Heist.UI {
    public class ColorInitialiser : ColorController {
        [SerializeField] private RecruitColorProvider colors;

        // Use this for initialization
        void Start() {
            UpdateColors(colors);
        }
    }
}
