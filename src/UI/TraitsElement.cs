/*
 * Lists a recruit's trait names in a text field, one per line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI
{
    public class TraitsElement : RecruitUIElement
    {
        [SerializeField] private Text traitsField;

        public override void UpdateElement(Recruit target)
        {
            traitsField.text = generateTraitText(target.Traits);
        }

        private string generateTraitText(RecruitTrait[] traits)
        {
            string ret = string.Empty;
            for (int i = 0; i < traits.Length; i++)
            {
                ret += traits[i].Trait;
                // The separator goes only between entries, so two traits give "A\nB" with no
                // trailing newline, and an empty array gives an empty string.
                if (i != traits.Length - 1)
                {
                    ret += "\n";
                }
            }

            return ret;
        }
    }
}
