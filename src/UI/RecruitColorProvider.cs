/*
 * Holds a recruit card's primary and secondary colours, set in the Inspector or by code, for
 * RecruitRecolorable to read and apply.
 */
using UnityEngine;

namespace Heist.UI
{
    public class RecruitColorProvider : MonoBehaviour
    {
        [SerializeField] private Color primaryColor;
        [SerializeField] private Color secondaryColor;

        public Color Primary
        {
            get { return primaryColor; }
            set { primaryColor = value; }
        }
        public Color Secondary
        {
            get { return secondaryColor; }
            set { secondaryColor = value; }
        }
    }
}
