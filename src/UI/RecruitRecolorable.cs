/*
 * Paints one required and one optional UI graphic with a recruit card's primary and secondary
 * colours. SetColors keeps the provider, so a later UpdateColors call picks up colours changed on
 * it in the meantime. Calling UpdateColors before any SetColors leaves no provider to read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI
{
    public class RecruitRecolorable : MonoBehaviour
    {
        private RecruitColorProvider colorProvider;
        [SerializeField] private Graphic primaryColored;
        [SerializeField] private Graphic secondaryColored;

        public void SetColors(RecruitColorProvider provider)
        {
            colorProvider = provider;
            UpdateColors();
        }
        public void UpdateColors()
        {
            primaryColored.color = colorProvider.Primary;
            if(secondaryColored != null)
            {
                secondaryColored.color = colorProvider.Secondary;
            }
        }
    }
}
