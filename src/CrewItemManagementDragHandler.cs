/*
 * Lets the player drag item icons between inventory and crew slots on the crew management screen.
 * A static field holds the icon being dragged. OnBeginDrag sets it and turns off the icon's
 * raycast target, so the drop lands on the slot underneath. That slot's OnDrop swaps the two items
 * through the FindItem manager and reopens crew management to redraw. OnEndDrag puts the icon back
 * at its cached position and scale, and hovering an inventory icon shows the item popup.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace Heist {
	public class CrewItemManagementDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IDropHandler {


		/// <summary>
		/// Shared by all instances and null when no drag is under way, which OnDrop checks before
		/// swapping.
		/// </summary>
		public static CrewItemManagementDragHandler currentObjectBeingDragged;

		private Vector3 startingPosition;
		private Vector3 startingScale;

		void Start() {
			startingPosition = transform.position;
			startingScale = transform.localScale;
		}

		/// <summary>
		/// Reads this slot's current item into the out parameter before overwriting the slot, so
		/// two chained calls swap two slots.
		/// </summary>
		public void SwitchItems(Item itemToChangeTo, out Item itemToGiveBack) {
			itemToGiveBack = Manager<FindItem>.Instance.FindItemFromRecruitOrInventory(gameObject);
			Manager<FindItem>.Instance.ChangeItem(gameObject, itemToChangeTo);
		}

		public void OnBeginDrag (PointerEventData eventData) {
			currentObjectBeingDragged = this;
			GetComponent<Image>().raycastTarget = false;
			transform.localScale = startingScale * 1.1f;
			transform.SetAsLastSibling();
			// Recruit slots sit two levels down, so the grandparent panel is raised too and the
			// dragged icon draws above other panels.
			if(Manager<FindItem>.Instance.IsItemFromRecruit(gameObject)) transform.parent.parent.SetAsLastSibling();
			transform.parent.SetAsLastSibling();
		}

		public void OnDrag(PointerEventData eventData) {
	     	// The lookup returns null for recruit slots, so only inventory icons follow the
	     	// pointer.
	     	Item item = Manager<FindItem>.Instance.FindItemFromRecruitOrInventory(gameObject);
	     	if(item != null) {
	     		Vector3 vec = Input.mousePosition;
	     		vec.z = vec.z + 0.1f;
	     		transform.position = vec;
	     	}
		}

	     public void OnEndDrag (PointerEventData eventData) {
			// Clearing here is safe because the event system sends the drop to the target before
			// it ends the drag.
			currentObjectBeingDragged = null;
			// The icon always snaps back; a swap happens through OnDrop on the slot below.
			transform.position = startingPosition;
			GetComponent<Image>().raycastTarget = true;
			transform.localScale = startingScale;
	     }

		/// <summary>
		/// An inventory item dropped here trades places with this slot's item.
		/// </summary>
		public void OnDrop(PointerEventData eventData) {
			CrewItemManagementDragHandler dragged = currentObjectBeingDragged;
			if (dragged == null || dragged == this || Manager<FindItem>.Instance.IsItemFromRecruit(dragged.gameObject)) return;
			Item itemFromHere;
			// When this is a recruit slot, the lookup gives null, so the dragged inventory slot
			// receives null. EquipItemToSlot sends the recruit's previous item to the inventory,
			// and the second out value is discarded.
			SwitchItems(Manager<FindItem>.Instance.FindItemFromRecruitOrInventory(dragged.gameObject), out itemFromHere);
			dragged.SwitchItems(itemFromHere, out itemFromHere);
			Manager<ShadyBookCrewManagement>.Instance.OpenCrewManagement();
		}

		public void OnPointerEnter(PointerEventData eventData) {
			Item item = Manager<FindItem>.Instance.FindItemFromRecruitOrInventory(gameObject);
			if (item != null) {
				Manager<UIWeaponInfoPopUp>.Instance.MoveInfoPopUpToObject(transform, item);
			}
		}

		public void OnPointerExit(PointerEventData eventData) {
			Manager<UIWeaponInfoPopUp>.Instance.ClosePopUp();
		}
	}

		
}
