/*
 * Lets the player pull a drag disk out of a recruit card. Pressing on the card arms it, and moving
 * the pointer off the card while still pressed spawns a disk for that recruit and starts dragging
 * it. Releasing inside the card disarms it without spawning.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Heist.UI
{
    [RequireComponent(typeof(CharacterUI))]
    public class SpawnUIDisk : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField] private GameObject diskPrefab;

        CharacterUI ui;
        bool holding;

        void Start()
        {
            ui = GetComponent<CharacterUI>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only a recruit in the Normal state, looked up by ID in RecruitController, arms the
            // drag.
            if (Manager<RecruitController>.Instance.GetRecruitFromID(ui.Target.ID).CurrentState == RecruitState.Normal)
            {
                holding = true;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            holding = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (holding)
            {
                holding = false;
                spawnDisk();
            }
        }

        private void spawnDisk()
        {
            // A disk already tied to this recruit is reused, and if it is on screen the spawn
            // stops, so one recruit never gets two visible disks. Otherwise the code takes a
            // pooled or new disk.
            GameObject disk = Manager<UIManager>.Instance.GetAlreadyActiveDisk(ui.Target.ID);
            if (disk == null)
            {
                disk = Manager<UIManager>.Instance.GetCharacterDisk();
            }
            else
            {
                if (disk.activeInHierarchy)
                {
                    return;
                }
            }
            disk.SetActive(true);

            CharacterUI newUI = disk.GetComponent<CharacterUI>();

            newUI.Display(ui.Target);

            RecruitRecolorable colorable = disk.GetComponent<RecruitRecolorable>();
            colorable.SetColors(GetComponent<RecruitColorProvider>());

            DragDropUIDisk ddud = disk.GetComponent<DragDropUIDisk>();
            // UIManager.GetAlreadyActiveDisk and SnapObject both match disks by this recruitID, so
            // later spawns for this recruit find this disk.
            ddud.recruitID = ui.Target.ID;
            ddud.DragStart();

        }
    }
}
