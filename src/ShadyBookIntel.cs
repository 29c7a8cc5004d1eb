/*
 * Shows intel texts in a panel, revealing one text panel for each point of intel the player holds.
 * Initiate finds the container and, once only, reads the intel CSV and the ten child panels; Open
 * and Close call Initiate first if the container has not been found yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    public class ShadyBookIntel : Manager<ShadyBookIntel>
    {
        GameObject intelPanel;
        Dictionary<int, string> IntelList;
        List<GameObject> panels = new List<GameObject>();
        int numberofpanels = 10;

        public void Initiate()
        {
            intelPanel = transform.Find("ShadybookIndependentGraphics/InfoBackground/IntelGraphics").gameObject;
            #region Load Text
            if (IntelList == null)
            {
                LoadIntel();
            }
            #endregion
        }


        public void LoadIntel()
        {
            //Load intel texts
            string[] file = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/IntelTextCSV")).text);
            // Keys are the CSV row indices, so key i holds row i.
            IntelList = new Dictionary<int, string>();

            for (int i = 0; i < file.Length; i++)
            {
                IntelList.Add(i, file[i]);
            }

            //Load existing panels
            for (int i = 0; i < numberofpanels; i++)
            {
                GameObject tempPanel = transform.Find("ShadybookIndependentGraphics/InfoBackground/IntelGraphics/IntelPanel" + i).gameObject;
                panels.Add(tempPanel);
                // Only the first four panels get text, so the CSV needs at least four rows or the
                // dictionary lookup throws.
                if (i < 4)
                {
                    //fill them
                    Text tempText = tempPanel.GetComponentInChildren<Text>();
                    tempText.text = IntelList[i];
                }
                tempPanel.SetActive(false);
            }
        }

        public void OpenIntelPanel()
        {
            if (intelPanel == null)
            {
                Initiate();
            }
            intelPanel.SetActive(true);
            // The loop is capped by both intel and panel count: intel 3 shows panels 0 to 2, and
            // intel 15 shows all ten.
            for (int i = 0; i < PlayerResources.Instance.GetIntel() && i < panels.Count; i++)
            {
                panels[i].SetActive(true);
            }
        }

        public void CloseIntelPanel()
        {
            if (intelPanel == null)
            {
                Initiate();
            }
            intelPanel.SetActive(false);

        }
    }
}
