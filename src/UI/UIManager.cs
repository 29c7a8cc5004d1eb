/*
 * Keeps scene-wide UI pools: modal popups, reused by their active flag, and recruit drag disks,
 * reused by recruit ID or visibility. Disks are created under the canvas and tracked in a static
 * list that onAwake recreates. Modals are created unparented and are handed a place to show at.
 * ShowMissionDetails clears every disk before it toggles the mission window.
 */
using UnityEngine;
using System.Collections.Generic;
using Heist;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace Heist.UI
{
    public class UIManager : Manager<UIManager>
    {
        // UI Variables
        [SerializeField]
        GameObject characterDiskPrefab;// prefab for the character that show up when it is dragged.
        [SerializeField]
        Transform canvasParent; // canvas for UI 

        static List<GameObject> characterDisks;

        //The RectTransforms of the UI Drag Discs
        RectTransform[] charUIDisks = new RectTransform[4];

        #region Singleton
        protected override void onAwake()
        {
            characterDisks = new List<GameObject>();
        }
        #endregion

        #region EventHandling

        void Start()
        {
            // Creates one modal up front so that the first DisplayModal finds a free one.
            InstantiateModal();
        }

        public void AddTransformTocharUIDisk(RectTransform trans, int position)
        {
            // Positions 0 to 3 fit the array, and any other index throws.
            charUIDisks[position] = trans;
        }

        /// <summary>
        /// The recruit's disk while it is shown, otherwise null.
        /// </summary>
        public RectTransform GetTransformOfUIDisks(int recruitNumber)
        {
            // The lookup can return a hidden disk, so this visibility test decides the null
            // result.
            GameObject disk = GetAlreadyActiveDisk(recruitNumber);
            return disk != null && disk.activeInHierarchy ? disk.GetComponent<RectTransform>() : null;
        }


        #endregion

        #region Modal

        [SerializeField] GameObject modalPrefab;
        List<GameObject> modals = new List<GameObject>();

        public void DisplayModal(string message, Transform at)
        {
            DisplayModal(message, at, null);
        }
        public void DisplayModal(string message, Transform at, Action callback)
        {
            Modal modal = FindModalOrAdd();
            // Without a place to show it at, the modal shows on the canvas.
            modal.Show(message, at != null ? at : canvasParent, callback);
        }

        private Modal FindModalOrAdd()
        {
            foreach (GameObject modal in modals)
            {
                // A modal counts as free when its own active flag is off.
                if (!modal.activeSelf)
                {
                    return modal.GetComponent<Modal>();
                }
            }

            InstantiateModal();
            // InstantiateModal appends, so the newest modal is the last entry.
            return modals[modals.Count - 1].GetComponent<Modal>();
        }

        private void InstantiateModal()
        {
            modals.Add(Instantiate(modalPrefab));
        }

        #endregion

        #region Mission Details Window
        [SerializeField] GameObject missionDetailsWindow;
        public void ShowMissionDetails(Mission mission, MissionSpot source)
        {
            ResetAllDisks();
            // Toggles the window: a second call while it is shown hides it, and DisplayMission
            // still runs with the given mission.
            missionDetailsWindow.SetActive(!missionDetailsWindow.activeInHierarchy);
            missionDetailsWindow.GetComponent<MissionDetails>().DisplayMission(mission, source);
        }
        #endregion

        #region Character Disks
        /// <summary>
        /// Matches on recruitID alone, whether the disk is shown or hidden, and returns the first
        /// match in creation order.
        /// </summary>
        public GameObject GetAlreadyActiveDisk(int recruitID)
        {
            foreach(GameObject disk in characterDisks)
            {
                if(disk.GetComponent<DragDropUIDisk>().recruitID == recruitID)
                {
                    return disk;
                }
            }
            return null;
        }

        public GameObject GetCharacterDisk()
        {
            GameObject characterdisk = getUnusedDisk();
            if (characterdisk == null)
            {
                // A disk taken here can be inactive and still carry an earlier recruitID. The
                // caller activates it and sets the ID, as SpawnUIDisk does.
                characterdisk = instantiateDisk();
            }

            return characterdisk;
        }

        public void ResetAllDisks()
        {
            foreach (GameObject disk in characterDisks)
            {
                // A snapped disk releases its slot first, which raises the slot's unsnap event,
                // and then every disk is hidden.
                if (disk.GetComponent<DragDropUIDisk>().connected)
                {
                    disk.GetComponent<DragDropUIDisk>().snapObj.ResetSnap();
                }
                disk.SetActive(false);
            }
        }

        private GameObject getUnusedDisk()
        {
            foreach (GameObject characterdisk in characterDisks)
            {
                // The test uses activeInHierarchy, so a disk under a hidden parent also counts as
                // free.
                if (!characterdisk.activeInHierarchy)
                {
                    return characterdisk;
                }
            }
            return null;
        }

        private GameObject instantiateDisk()
        {
            GameObject characterdisk = Instantiate(characterDiskPrefab);
            // Parents the disk to the UI canvas so that it renders with the other UI.
            characterdisk.transform.SetParent(canvasParent);
            characterDisks.Add(characterdisk);

            return characterdisk;
        }
        #endregion
    }
}
