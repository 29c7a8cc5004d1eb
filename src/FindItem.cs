/*
 * Maps a UI slot object to the item data behind it. It tells recruit slots from inventory slots by
 * the object's name and reads slot numbers from the name's trailing digits. Inventory slots go
 * through PlayerResources, while recruit slots are written through the recruit's RecruitItems,
 * with the recruit found from the parent panel's name.
 */
using UnityEngine;

namespace Heist {
	public class FindItem : Manager<FindItem> {

	public Item FindItemFromRecruitOrInventory(GameObject obj) {
		if (IsItemFromRecruit(obj)) {
			// Recruit slots give null here, so callers get items back only for inventory slots.
			return null;
		} else {
			return ReturnItemFromInventory(FindItemNumberFromInventory(obj));
		}
	}

	public void ChangeItem(GameObject fromThis, Item toThis) {
		if (IsItemFromRecruit(fromThis)) {
			ChangeItemFromRecruit(fromThis, toThis);
		} else {
			ChangeItemFromInventory(fromThis, toThis);
		}
	}

	public bool IsItemFromRecruit(GameObject obj) {
		// Any name containing "Image" counts as an inventory slot, and every other name counts as
		// a recruit slot.
		if (obj.name.Contains("Image")) {
			return false;
		} else { 
			return true;
		}
	}

	private void ChangeItemFromRecruit(GameObject fromThis, Item toThis) {
		Manager<RecruitController>.Instance.GetRecruitFromID(FindRecruitNumber(fromThis)).Items.EquipItemToSlot(toThis, FindItemNumberFromRecruit(fromThis));
	}

	private void ChangeItemFromInventory(GameObject fromThis, Item toThis) {
		Manager<PlayerResources>.Instance.AddItemToSpecificSlot(toThis, FindItemNumberFromInventory(fromThis));
				
	}

	private int FindRecruitNumber (GameObject obj) {
		// The parent's name from its eighth character on must parse as the panel number, or
		// int.Parse throws.
		return Manager<ShadyBookCrewManagement>.Instance.GetRecruitIDFromRecruitPanelNumber(int.Parse(obj.transform.parent.name.Substring(7)));
	}

	private int FindItemNumberFromRecruit (GameObject obj) {
		return int.Parse(obj.name.Substring(4));
	}

	private int FindItemNumberFromInventory (GameObject obj) {
		// Everything after the first five characters must be digits; a name such as "Image3" gives
		// slot 3.
		return int.Parse(obj.name.Substring(5));
	}

	private Item ReturnItemFromRecruit(int itemNumber, int recruitNumber) {
		return Manager<RecruitController>.Instance.GetRecruitFromID(recruitNumber).Items.EquipedItems[itemNumber];
	}

	private Item ReturnItemFromInventory(int itemNumber) {
		return Manager<PlayerResources>.Instance.GetItemInSlot(itemNumber);
	}
}
}
