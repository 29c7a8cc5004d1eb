/*
 * Shows the target recruit's backstory in the serialized text field each time the element is
 * updated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI {
    public class BackstoryElement : RecruitUIElement {
        [SerializeField] private Text backstoryField;

        public override void UpdateElement(Recruit target) {
            backstoryField.text = target.Backstory;
        }
    }
}
