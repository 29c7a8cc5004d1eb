using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace Heist {
	/// <summary>
	/// Drags inventory and equipped item icons, and shows the item info popup on hover.
	/// </summary>
	public class CrewItemManagementDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler {


		/// <summary>
		/// Only one item is dragged at a time; this field is null when nothing is being dragged.
		/// </summary>
		public static CrewItemManagementDragHandler currentObjectBeingDragged;

		private Vector3 startingPosition;
		private Vector3 startingScale;

		/// <summary>
		/// Position and scale are captured at Start, so the layout must already be settled by then.
		/// </summary>
		void Start() {
			startingPosition = transform.position;
			startingScale = transform.localScale;
		}

		/// <summary>
		/// Hands back the item previously in this slot through itemToGiveBack.
		/// </summary>
		public void SwitchItems(Item itemToChangeTo, out Item itemToGiveBack) {
			itemToGiveBack = Manager<FindItem>.Instance.FindItemFromRecruitOrInventory(gameObject);
			Manager<FindItem>.Instance.ChangeItem(gameObject, itemToChangeTo);
		}

		public void OnBeginDrag (PointerEventData eventData) {
			currentObjectBeingDragged = this;
			// Raycasts are turned off so the drop target under the pointer, not the icon itself,
			// receives them.
			GetComponent<Image>().raycastTarget = false;
			transform.localScale = startingScale * 1.1f;
			transform.SetAsLastSibling();
			// Brings the icon to the front. An equipped item also lifts its grandparent panel so
			// it draws over other panels.
			if(Manager<FindItem>.Instance.IsItemFromRecruit(gameObject)) transform.parent.parent.SetAsLastSibling();
			transform.parent.SetAsLastSibling();
		}

		public void OnDrag(PointerEventData eventData) {
	     	Item item = Manager<FindItem>.Instance.FindItemFromRecruitOrInventory(gameObject);
	     	if(item != null) {
	     		Vector3 vec = Input.mousePosition;
	     		vec.z = vec.z + 0.1f;
	     		transform.position = vec;
	     	}
		}

	     public void OnEndDrag (PointerEventData eventData) {
			currentObjectBeingDragged = null;
			// The icon always snaps back; any swap happens through SwitchItems.
			transform.position = startingPosition;
			GetComponent<Image>().raycastTarget = true;
			transform.localScale = startingScale;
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
