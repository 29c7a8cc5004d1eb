/*
 * A single item info popup that appears above a hovered equipment image and hides itself after 1.5
 * seconds. Start hides it and its buy button child, and each MoveInfoPopUpToObject call restarts
 * the visible-time count.
 */
using UnityEngine;
using Heist;

namespace Heist
{
    public class UIWeaponInfoPopUp : Manager<UIWeaponInfoPopUp>
    {

        float currentTimeVisible = default(float);
        float maxTimeVisible = 1.5f;
        float itemInfoPopUpOffset = 150f;

        Item currentShownItem;

        // Use this for initialization
        void Start()
        {
            HidePopUp();
            // Throws if there is no child named BuyEquipmentButton.
            transform.Find("BuyEquipmentButton").gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            if (gameObject.activeSelf)
            {
                currentTimeVisible += Time.deltaTime;
                // Once the object is hidden, Update stops running, so the count only resumes after
                // the next ShowPopUp resets it.
                if(currentTimeVisible > maxTimeVisible)
                {
                    HidePopUp();
                }
            }
        }

        private void ShowPopUp()
        {
            currentTimeVisible = 0;
            gameObject.SetActive(true);
        }

        private void HidePopUp()
        {
            gameObject.SetActive(false);
        }

        public void MoveInfoPopUpToObject(Transform imageTransform, Item itemToShowOff)
        {
            if (currentShownItem != itemToShowOff)
            {
                // An image at y 400 puts the popup at y 550, 150 units above it, and
                // EquipmentLoader then fills the popup with the item.
                transform.position = new Vector3(imageTransform.position.x, imageTransform.position.y + itemInfoPopUpOffset, imageTransform.position.z);
                Manager<EquipmentLoader>.Instance.DisplayItem(transform, itemToShowOff);
            }

            ShowPopUp();
        }

        public void ClosePopUp()
        {
            HidePopUp();
        }
    }
}
