/*
 * A drop slot for recruit drag disks that holds at most one disk, moves it onto itself and reports
 * recruits arriving and leaving through two Inspector events. Snapping a new disk evicts the old
 * one, and ResetSnap releases the current one.
 */
using UnityEngine;

namespace Heist
{
    public class SnapObject : MonoBehaviour
    {
        [SerializeField] RecruitEvent onRecruitSnapped;
        [SerializeField] RecruitEvent onRecruitUnsnapped;

        GameObject connectedUIDisk;

        public void SnapToRecruitPosition(DragDropUIDisk obj)
        {
            // A disk already in the slot is replaced: its recruit is reported as unsnapped and
            // that disk is hidden before the new one takes the slot.
            if (connectedUIDisk != null)
            {
                if (onRecruitUnsnapped != null)
                {
                    onRecruitUnsnapped.Invoke(Manager<RecruitController>.Instance.GetRecruitFromID(connectedUIDisk.GetComponent<DragDropUIDisk>().recruitID));
                }
                connectedUIDisk.SetActive(false);
            }
            connectedUIDisk = obj.gameObject;
            obj.GetComponent<DragDropUIDisk>().connected = true;
            // Moves the disk to this slot's world position.
            obj.transform.position = transform.position;

            if (onRecruitSnapped != null)
            {
                Recruit recruit = Manager<RecruitController>.Instance.GetRecruitFromID(obj.recruitID);
                if (onRecruitSnapped != null)
                {
                    onRecruitSnapped.Invoke(recruit);
                }
            }
        }

        public void ResetSnap()
        {
            if (connectedUIDisk != null)
            {
                DragDropUIDisk disk = connectedUIDisk.GetComponent<DragDropUIDisk>();
                disk.connected = false;
                Recruit recruit = Manager<RecruitController>.Instance.GetRecruitFromID(disk.recruitID);

                if (onRecruitUnsnapped != null)
                {
                    onRecruitUnsnapped.Invoke(recruit);
                }

                // A disk that is still being dragged stays visible so the drag can go on, and only
                // a resting disk is hidden.
                if (!disk.dragged)
                {
                    connectedUIDisk.SetActive(false);
                }
                connectedUIDisk = null;
            }
        }
    }
}
