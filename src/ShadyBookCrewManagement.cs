/*
 * Shows the player's crew four recruits per page, each with a portrait and equipped item icons,
 * plus an 18-slot grid of unequipped items. Innitiate looks up the panel, page buttons, recruit
 * slots and inventory images by child path. OpenCrewManagement takes a snapshot of the roster and
 * draws the current page; ShowNextPage and ShowPrevPage move one page and redraw. currentPage is
 * kept between openings, and GetRecruitIDFromRecruitPanelNumber maps a shown slot back to a
 * recruit in that snapshot.
 */
using Heist.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    public class ShadyBookCrewManagement : Manager<ShadyBookCrewManagement>
    {
        private GameObject crewManagementPanel;
        /// <summary>
        /// Children Recruit0 to Recruit3, one per recruit on a page, matching
        /// numberOfRecruitsPerPage.
        /// </summary>
        private GameObject[] recruitsPanels = new GameObject[4];
        private Recruit[] recruitList;
        /// <summary>
        /// Children Image0 to Image17 of ItemPanel, one per unequipped item shown.
        /// </summary>
        private Image[] inventoryImages = new Image[18];
        private int numberOfInventoryRows = 5;
        private int numberOfRecruitsPerPage = 4;
        /// <summary>
        /// Page numbers start at 1, so page p covers roster indices 4p-4 to 4p-1.
        /// </summary>
        private int currentPage = 1;
        private Button prevButton;
        private Button nextButton;

        /// <summary>
        /// Every path must exist, since Transform.Find returns null for a missing child and the
        /// following member access then throws. Inventory sprites are cleared so the grid starts
        /// empty.
        /// </summary>
        public void Innitiate()
        {
            crewManagementPanel = transform.Find("ShadybookIndependentGraphics/InfoBackground/CrewmanagementGraphics").gameObject;
            prevButton = crewManagementPanel.transform.Find("RecruitPanel/PreviousButton").GetComponent<Button>();
            nextButton = crewManagementPanel.transform.Find("RecruitPanel/NextButton").GetComponent<Button>();
            for (int i = 0; i < recruitsPanels.Length; i++)
            {
                string path = "RecruitPanel/Recruit" + i.ToString();
                recruitsPanels[i] = crewManagementPanel.transform.Find(path).gameObject;
            }
            for (int i = 0; i < inventoryImages.Length; i++)
            {
                string path = "ItemPanel/Image" + i.ToString();
                inventoryImages[i] = crewManagementPanel.transform.Find(path).GetComponent<Image>();
                inventoryImages[i].sprite = null;
            }
        }

        /// <summary>
        /// Example: with 6 recruits on page 2, indices 4 and 5 fill slots 0 and 1, and slots 2 and
        /// 3 are hidden.
        /// </summary>
        private void UpdateRecruits()
        {
            int j = 0;
            for (int i = (numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage);
                i < numberOfRecruitsPerPage * currentPage;
                i++, j++)
            {
                if (i > (recruitList.Length - 1))
                {
                    recruitsPanels[j].SetActive(false);
                    continue;
                }
                else
                {
                    recruitsPanels[j].SetActive(true);
                    Recruit iteratedRecruit = recruitList[i];
                    recruitsPanels[j].transform.Find("portrait").GetComponent<Heist.UI.PortraitElement>().UpdateElement(iteratedRecruit);
                    // Each recruit panel needs a child ItemK for every equipped slot index K;
                    // empty slots get their icon cleared.
                    for (int k = 0; k < iteratedRecruit.Items.EquipedItems.Length; k++)
                    {
                        string itemPath = "Item" + k.ToString();
                        if (iteratedRecruit.Items.EquipedItems[k] != null)
                        {
                            recruitsPanels[j].transform.Find(itemPath).GetComponent<Image>().sprite = Manager<EquipmentLoader>.Instance.GetImageFromID(iteratedRecruit.Items.EquipedItems[k].image);
                        }
                        else
                        {
                            recruitsPanels[j].transform.Find(itemPath).GetComponent<Image>().sprite = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The returned array must hold at least 18 entries, one per image; a null entry clears
        /// that icon.
        /// </summary>
        private void UpdateInventory()
        {
            Item[] inventoryList = Manager<PlayerResources>.Instance.GetCurrentUnEquipedItems();
            int i = 0;

            for (; i < inventoryImages.Length; i++)
            {
                if (inventoryList[i] != null)
                {
                    inventoryImages[i].sprite = Manager<EquipmentLoader>.Instance.GetImageFromID(inventoryList[i].image);
                }
                else
                    inventoryImages[i].sprite = null;
            }
        }

        public void OpenCrewManagement()
        {
            // List<T>.ToArray copies the roster, so roster changes made after opening show only on
            // the next OpenCrewManagement.
            recruitList = Manager<RecruitController>.Instance.PlayerRoster.ToArray();
            crewManagementPanel.SetActive(true);
            // The page buttons follow the same rules as ShowNextPage and ShowPrevPage.
            nextButton.interactable = currentPage * numberOfRecruitsPerPage < recruitList.Length;
            prevButton.interactable = currentPage > 1;
            UpdateRecruits();
            UpdateInventory();
        }

        public void ForTheLols()
        {
            Debug.Log("lol");
        }

        /// <summary>
        /// Runs Innitiate on first use, so ShadyBook can clear this page even before the panel has
        /// been looked up.
        /// </summary>
        public void ClearCrewManagement()
        {
            if (crewManagementPanel == null)
            {
                Innitiate();
            }
            crewManagementPanel.SetActive(false);
        }

        /// <summary>
        /// Draws the new page exactly as UpdateRecruits does. Example: 6 recruits, page 2 shows
        /// indices 4 and 5, and 2 × 4 = 8 ≥ 6 disables next.
        /// </summary>
        public void ShowNextPage()
        {
            prevButton.interactable = true;
            int j = 0;
            currentPage++;
            for (int i = (numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage);
                i < numberOfRecruitsPerPage * currentPage;
                i++, j++)
            {
                if (i > (recruitList.Length - 1))
                {
                    recruitsPanels[j].SetActive(false);
                    continue;
                }
                else
                {
                    recruitsPanels[j].SetActive(true);
                    Recruit iteratedRecruit = recruitList[i];
                    recruitsPanels[j].transform.Find("portrait").GetComponent<Heist.UI.PortraitElement>().UpdateElement(iteratedRecruit);
                    for (int k = 0; k < iteratedRecruit.Items.EquipedItems.Length; k++)
                    {
                        string itemPath = "Item" + k.ToString();
                        if (iteratedRecruit.Items.EquipedItems[k] != null)
                        {
                            recruitsPanels[j].transform.Find(itemPath).GetComponent<Image>().sprite = Manager<EquipmentLoader>.Instance.GetImageFromID(iteratedRecruit.Items.EquipedItems[k].image);
                        }
                        else
                        {
                            recruitsPanels[j].transform.Find(itemPath).GetComponent<Image>().sprite = null;
                        }
                    }
                }
            }
            if (currentPage * numberOfRecruitsPerPage >= recruitList.Length)
            {
                nextButton.interactable = false;
            }
        }

        /// <summary>
        /// Fills slots backwards from index 4p-1 down to 4p-4 of the new page. No slot is hidden,
        /// since every page before a later one is full. Example: returning to page 1 redraws
        /// indices 3 to 0 into slots 3 to 0.
        /// </summary>
        public void ShowPrevPage()
        {
            nextButton.interactable = true;
            int j = numberOfRecruitsPerPage - 1;
            currentPage--;
            for (int i = (numberOfRecruitsPerPage * currentPage - 1);
                i >= numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage;
                i--, j--)
            {
                recruitsPanels[j].SetActive(true);
                Recruit iteratedRecruit = recruitList[i];
                recruitsPanels[j].transform.Find("portrait").GetComponent<Heist.UI.PortraitElement>().UpdateElement(iteratedRecruit);
                for (int k = 0; k < iteratedRecruit.Items.EquipedItems.Length; k++)
                {
                    string itemPath = "Item" + k.ToString();
                    if (iteratedRecruit.Items.EquipedItems[k] != null)
                    {
                        recruitsPanels[j].transform.Find(itemPath).GetComponent<Image>().sprite = Manager<EquipmentLoader>.Instance.GetImageFromID(iteratedRecruit.Items.EquipedItems[k].image);
                    }
                    else
                    {
                        recruitsPanels[j].transform.Find(itemPath).GetComponent<Image>().sprite = null;
                    }
                }
            }

            if (currentPage == 1)
            {
                prevButton.interactable = false;
            }
        }

        /// <summary>
        /// Let me know which recruit you want me to pass back to your control; I will do so with the ID.
        /// I will matchup the right recruit He'll be based on which page.
        /// </summary>
        /// <param name="number">0 to 3 probably</param>
        /// <returns>The ID of the Recruit represented in the slot on that page</returns>
        public int GetRecruitIDFromRecruitPanelNumber(int number)
        {
            // Example: page 2, slot 1 gives 8 - 4 + 1 = 5.
            int select = currentPage * numberOfRecruitsPerPage - numberOfRecruitsPerPage + number;
            return recruitList[select].ID;
        }
    }
}
