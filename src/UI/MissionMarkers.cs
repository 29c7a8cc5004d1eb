using UnityEngine;

namespace Heist.UI
{
    /// <summary>
    /// Holds the map's mission markers as children; a new mission takes the first hidden one.
    /// </summary>
    public class MissionMarkers : MonoBehaviour
    {
        public void ShowMission(Mission mission)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                MissionSpot spot = transform.GetChild(i).GetComponent<MissionSpot>();
                // The target is set before the marker shows, since OnEnable starts its countdown.
                if (spot != null && !spot.gameObject.activeSelf)
                {
                    spot.SetTarget(mission);
                    spot.gameObject.SetActive(true);
                    return;
                }
            }
        }
    }
}
