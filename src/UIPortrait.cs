/*
 * Holds the ID of the recruit a portrait is tied to, which UpdateRecruit overwrites. Both
 * properties can be set only from inside the class.
 */
using UnityEngine;

namespace Heist
{
    public class UIPortrait : MonoBehaviour
    {
        public DragDropUIDisk dragDropObject { get; private set; }
        public int connectedRecruitID { get; private set; }

        public void UpdateRecruit(int recruitId)
        {
            connectedRecruitID = recruitId;
        }
    }
}
