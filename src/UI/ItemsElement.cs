/*
 * Shows the sprite and name of a recruit's two equipped items. The last target passed in is kept,
 * and Update redraws it every frame, so changes appear without a separate call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI {
    public class ItemsElement : RecruitUIElement {
        [SerializeField] private Image slot1Image;
        [SerializeField] private Text slot1Label;
        [SerializeField] private Image slot2Image;
        [SerializeField] private Text slot2Label;

        Recruit currentTarget;

        public override void UpdateElement(Recruit target) {
            if (currentTarget != target) {
                currentTarget = target;
            }
            // A slot that becomes empty keeps its previous sprite, because the image is set only
            // for a non-null item; its label shows "No Item" instead.
            if(target.Items.EquipedItems[0] != null) {
                setSlotImage(slot1Image, target.Items.EquipedItems[0].image);
            }
            if(target.Items.EquipedItems[1] != null) {
                setSlotImage(slot2Image, target.Items.EquipedItems[1].image);
            }
            setSlotLabel(slot1Label, target.Items.EquipedItems[0]);
            setSlotLabel(slot2Label, target.Items.EquipedItems[1]);
        }

        private void setSlotImage(Image slot, int itemID) {
			// The item's image field is an ID that EquipmentLoader turns into a sprite.
			slot.sprite = Manager<EquipmentLoader>.Instance.GetImageFromID(itemID);
        }

        private void setSlotLabel(Text label, Item item) {
            if (label != null) {
                label.text = item != null ? item.name : "No Item";
            }
        }

        private void Update() {
            if (currentTarget != null) {
                UpdateElement(currentTarget);
            }
        }
    }
}
