using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Heist

{
    public class MouseInput : MonoBehaviour
    {

        
        public LayerMask mask;
        private bool mouseHaveBeenClicked;
        //Time to know if it is a drag or a click
        private float timeBeforeItIsNoLongerAClick = 0.2f;

        private bool isDragging = false;
        float buttonHeldDownTimer = 0;

        UIPortrait uiPortrait;
        DragDropUIDisk dragDrop;



        void Update()
        {
    
            // Checked before the release handling, so a press and release in the same frame make
            // a click.
            if (Input.GetButtonDown("Fire1"))
            {
                RaycastUI();
            }

            // A press only counts as a drag once it has been held longer than
            // timeBeforeItIsNoLongerAClick; the release always goes through Click.
            if (mouseHaveBeenClicked)
            {
                if (!isDragging)
                {
                    if (buttonHeldDownTimer > timeBeforeItIsNoLongerAClick)
                    {
                        Drag();
                    }
                    buttonHeldDownTimer += Time.deltaTime;
                }
                if (Input.GetButtonUp("Fire1"))
                {
                    Click();
                }
            }


            


                       

        }
        /// <summary>
        /// Use RayCast to find the object on the correct layer that the mouse is hovering over
        /// </summary>
        private RaycastHit RaycastMousePosition()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Physics.Raycast(ray, out hit, 200, mask);
   
            return hit;
        }

        /// <summary>
        /// Find the object on the UI layer that the mouse is hovering over
        /// </summary>
        private void RaycastUI()
        {
            // A GraphicRaycaster is added only for this query and destroyed at the end of it.
            GraphicRaycaster m_Raycaster = this.gameObject.AddComponent<GraphicRaycaster>();
            PointerEventData m_PointerEventData = new PointerEventData(EventSystem.current);
            //Set the Pointer Event Position to that of the mouse position
            m_PointerEventData.position = Input.mousePosition;
            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(m_PointerEventData, results);
            foreach (RaycastResult result in results)
            {
                
                // Stops at the first hit that is a portrait or has the Draggable tag; a portrait
                // sets uiPortrait and clears dragDrop, so an earlier disk is not clicked again.
                uiPortrait = result.gameObject.GetComponent<UIPortrait>();
                if (uiPortrait != null)
                {
                    dragDrop = null;
                    Manager<RecruitController>.Instance.CurrentSelectedRecruit = uiPortrait.connectedRecruitID;
                    mouseHaveBeenClicked = true;
                    break;
                }
                else if (result.gameObject.tag == "Draggable")
                {

                    // The DragDropUIDisk is expected two levels above the tagged object.
                    dragDrop = result.gameObject.transform.parent.parent.GetComponent<DragDropUIDisk>();
                    Manager<RecruitController>.Instance.CurrentSelectedRecruit = dragDrop.recruitID;
                    mouseHaveBeenClicked = true;
                    break;
                }
            }
            Destroy(m_Raycaster);
        }

        /// <summary>
        /// When mouse button is up and it is not dragged it is a click.
        /// </summary>
        private void Click()
        {

            // Resets the press state but keeps uiPortrait and dragDrop, so their values carry into
            // the next press unless overwritten.
            mouseHaveBeenClicked = false;
            isDragging = false;
            buttonHeldDownTimer = 0;

            if (dragDrop != null)
            {
                ClickedOnDragDrop();
            }
            else if (uiPortrait != null)
            {
                ClickedOnPortrait();
            }

        }

        private void Drag()
        {
            isDragging = true;


            if(uiPortrait != null)
            {
                // When the press began on a portrait, the drag uses that portrait's linked drag
                // object.
                dragDrop = uiPortrait.dragDropObject;
            }
            
                if (Manager<RecruitController>.Instance.GetRecruitFromID(dragDrop.recruitID) == null)
                {
                }
                else if (Manager<RecruitController>.Instance.GetRecruitFromID(dragDrop.recruitID).CurrentState == RecruitState.Normal)
                {
                }

             
        }
        
        void ClickedOnPortrait()
        {
            return;
        }

        void ClickedOnDragDrop()
        {

            if (Manager<RecruitController>.Instance.GetRecruitFromID(dragDrop.recruitID) == null)
            {
            }
            else if (Manager<RecruitController>.Instance.GetRecruitFromID(dragDrop.recruitID).CurrentState == RecruitState.Normal)
            {
            }
        }

        void ResetRaycasting()
        {
            uiPortrait = null;
            dragDrop = null;
        }
    }
}
