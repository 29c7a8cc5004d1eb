/*
 * Shows a location's items for sale three at a time on fixed item cards, with page buttons and one
 * buy button per card. Start looks up the cards and their buttons and then hides the shop, so
 * OpenShop must be called with an item array before any paging or buying. OpenShop resets to page
 * 1, and ShowNextPage and ShowPrevPage move one page and redraw the cards through
 * EquipmentLoader.DisplayItem. Every redraw and every purchase re-checks each visible item's cost
 * against PlayerResources money to enable or disable its buy button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    public class Shop : Manager<Shop>
    {
        /// <summary>
        /// Parent of the cards and page buttons; every Find below is relative to it.
        /// </summary>
        private GameObject shopPanel;

        private Item[] itemsOnSale; //Items to be placed in shop
        
        /// <summary>
        /// The card and buy-button arrays share slot indexes 0 to 2, matching numberOfItemsPerPage.
        /// </summary>
        private GameObject[] itemPanels = new GameObject[3];

        private Button[] buyButtons = new Button[3];

        /// <summary>
        /// Overwritten with the array length in OpenShop and read by the last-page check in
        /// ShowNextPage.
        /// </summary>
        private int numberOfItems = 14;
        private int numberOfItemsPerPage = 3;
        private int currentPage = 1;

        // Use this for initialization
        void Start()
        {
            shopPanel = transform.Find("ShopIndependentGraphics/InfoBackground/ItemGraphics").gameObject; 

            for (int i = 0; i < numberOfItemsPerPage; i++)
            {
                // Cards are found by name, ItemInformationCard0 to ItemInformationCard2, and each
                // must have a child named BuyEquipmentButton.
                string gameObjectID = "ItemInformationCard" + i.ToString();
                itemPanels[i] = shopPanel.transform.Find(gameObjectID).gameObject;
                buyButtons[i] = itemPanels[i].transform.Find("BuyEquipmentButton").GetComponent<Button>();
            }

            itemPanels[0] = shopPanel.transform.Find("ItemInformationCard0").gameObject;
            itemPanels[1] = shopPanel.transform.Find("ItemInformationCard1").gameObject;
            itemPanels[2] = shopPanel.transform.Find("ItemInformationCard2").gameObject;

            shopPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = false;

            // Deactivates the whole shop object once setup is done; OpenShop reactivates it.
            CloseShop();
        }

        public void CloseShop()
        {
            gameObject.SetActive(false);
        }


        /// <summary>
        /// Resets to page 1 each time it opens; panels past the last item are hidden.
        /// </summary>
        public void OpenShop(Item[] itemsFromLocation)
        {
            gameObject.SetActive(true);
            itemsOnSale = itemsFromLocation;

            numberOfItems = itemsOnSale.Length;
            currentPage = 1;

            shopPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = false;
            
            // NextPageButton is on only when there is more than one page.
            shopPanel.transform.Find("NextPageButton").GetComponent<Button>().interactable = itemsOnSale.Length > numberOfItemsPerPage;

            // Page 1 maps slots 0 to 2 straight onto array indices; with two items, slot 2 is
            // hidden.
            for (int i = 0; i < numberOfItemsPerPage; i++)
            {
                if (i > itemsOnSale.Length - 1)
                {
                    itemPanels[i].SetActive(false);
                    continue;
                }
                itemPanels[i].SetActive(true);
                Manager<EquipmentLoader>.Instance.DisplayItem(itemPanels[i].transform, itemsOnSale[i]);
                // A buy button is enabled only when the cost is strictly below current money, so
                // an item costing exactly the balance stays disabled.
                if (itemsOnSale[i].cost < Manager<PlayerResources>.Instance.GetMoney())
                {
                    buyButtons[i].interactable = true;
                }
                else
                {
                    buyButtons[i].interactable = false;
                }

            }
        }


        /// <summary>
        /// Page p covers indices 3p - 3 to 3p - 1. With 5 items, page 2 shows indices 3 and 4 and
        /// hides slot 2, and 2 * 3 = 6 &gt;= 5 turns Next off.
        /// </summary>
        public void ShowNextPage()
        {
            shopPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = true;

            int position = 0;
            currentPage++;

            for (int i = numberOfItemsPerPage * currentPage - numberOfItemsPerPage; i < numberOfItemsPerPage * currentPage; i++)
            {

                if (i > itemsOnSale.Length - 1)
                {
                    itemPanels[position].SetActive(false);
                    position++;
                    continue;
                }

                Manager<EquipmentLoader>.Instance.DisplayItem(itemPanels[position].transform, itemsOnSale[i]);
                itemPanels[position].SetActive(true);
                if (itemsOnSale[i].cost < Manager<PlayerResources>.Instance.GetMoney())
                {
                    buyButtons[position].interactable = true;
                }
                else
                {
                    buyButtons[position].interactable = false;
                }
                    position++;
               

            }

            //Last page check
            if ((currentPage * numberOfItemsPerPage) >= numberOfItems)
            {
                shopPanel.transform.Find("NextPageButton").GetComponent<Button>().interactable = false;
            }
        }
        /// <summary>
        /// Fills slots 2 down to 0 without bounds checks, relying on every earlier page being full,
        /// and re-shows cards that were hidden on the last page.
        /// </summary>
        public void ShowPrevPage()
        {
            shopPanel.transform.Find("NextPageButton").GetComponent<Button>().interactable = true;

            int position = 2;
            currentPage--;

            for (int i = numberOfItemsPerPage * currentPage - 1; i >= numberOfItemsPerPage * currentPage - numberOfItemsPerPage; i--)
            {

                Manager<EquipmentLoader>.Instance.DisplayItem(itemPanels[position].transform, itemsOnSale[i]);
                itemPanels[position].SetActive(true);
                if (itemsOnSale[i].cost < Manager<PlayerResources>.Instance.GetMoney())
                {
                    buyButtons[position].interactable = true;
                }
                else
                {
                    buyButtons[position].interactable = false;
                }
                position--;

            }

            //First Page check
            if (currentPage == 1)
            {
                shopPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = false;
            }
        }


        /// <summary>
        /// Maps the clicked slot to an array index: on page 2, slot 1 gives 1 + 6 - 3 = 4. The item
        /// goes into the inventory and its cost is subtracted, but itemsOnSale is left unchanged,
        /// so the card stays on show.
        /// </summary>
        public void BuyItemButton(int panelPosition)
        {
            int itemPosition = panelPosition + currentPage * numberOfItemsPerPage - numberOfItemsPerPage;
            
            Manager<PlayerResources>.Instance.AddItemToInventory(itemsOnSale[itemPosition]);
            Manager<PlayerResources>.Instance.ChangeMoney(-itemsOnSale[itemPosition].cost);

            // Buying lowers money, so each visible card's affordability is checked again; the loop
            // stops at the first slot past the end of the array.
            for (int i = 0; i < numberOfItemsPerPage; i++)
            {
                int thisPosition = i + currentPage * numberOfItemsPerPage - numberOfItemsPerPage;
                if (thisPosition > itemsOnSale.Length - 1)
                {
                    return;
                }

                if (itemsOnSale[thisPosition].cost < Manager<PlayerResources>.Instance.GetMoney())
                {
                    buyButtons[i].interactable = true;
                }
                else
                {
                    buyButtons[i].interactable = false;
                }

            }
            Debug.Log("Done buying shit");
        }

    }
}
