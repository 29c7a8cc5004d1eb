/*
 * Lets a disk icon be dragged with the mouse and dropped onto a SnapObject. While dragged is set,
 * Update moves the disk to the cursor each frame and locks it when the left button is released;
 * OnEndDrag locks it too. Locking raycasts the UI under the cursor and snaps to the first hit that
 * carries a SnapObject, or hides the disk if none does. Starting a new drag releases the previous
 * snap when connected is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Heist {
    public class DragDropUIDisk : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
        public int recruitID;
        public bool dragged = false;
        public bool connected = false;
        public SnapObject snapObj;
        private Vector3 initScale;

        // Use this for initialization
        void Start() {
            initScale = GetComponent<RectTransform>().localScale;
        }
        // Update is called once per frame
        void Update() {
            if (dragged) {
                transform.position = Input.mousePosition;
                if (Input.GetMouseButtonUp(0)) {
                    LockToSnapObject();
                }
            }
        }

        public void DragStart() {
            // Grows the disk by 10% on each axis while it is held; LockToSnapObject restores the
            // scale cached in Start.
            GetComponent<RectTransform>().localScale = new Vector3(GetComponent<RectTransform>().localScale.x * 1.1f, GetComponent<RectTransform>().localScale.y * 1.1f, GetComponent<RectTransform>().localScale.z * 1.1f);
            dragged = true;
            gameObject.SetActive(true);
            if (connected) {
                snapObj.ResetSnap();
            }
            connected = false;

        }

        public void OnBeginDrag(PointerEventData eventData) {
            DragStart();
        }

        public void OnEndDrag(PointerEventData eventData) {
            LockToSnapObject();
        }
        public void OnDrag(PointerEventData eventData) {
        }

        public void LockToSnapObject() {
            // Turned off so the raycast below hits what lies under the disk and not the disk
            // itself; both outcomes turn it back on.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<RectTransform>().localScale = initScale;
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = Input.mousePosition;
            List < RaycastResult > results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, results);
            dragged = false;
            if (results.Count != 0) {
                // RaycastAll sorts hits front to back, so the topmost SnapObject under the cursor
                // wins.
                foreach (var item in results) {
                    var snapObj = item.gameObject.GetComponent<SnapObject>();
                    if (snapObj != null) {
                        GetComponent<CanvasGroup>().blocksRaycasts = true;
                        snapObj.SnapToRecruitPosition(this);
                        this.snapObj = snapObj;
                        return;
                    }
                }
            }
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            // With no SnapObject under the cursor the disk is hidden until DragStart activates it
            // again.
            gameObject.SetActive(false);
        }
    }
}
