using System.Collections.Generic;
using UnityEngine;

namespace Heist
{
    /// <summary>
    /// Title, flavour text and image of each mission type, loaded at wake from the mission CSV:
    /// a header row, then type, title, flavour text and image name.
    /// </summary>
    public class MissionAssets : Manager<MissionAssets>
    {
        private Dictionary<MissionTypes, string[]> missionRows = new Dictionary<MissionTypes, string[]>();
        private Dictionary<MissionTypes, Sprite> missionImages = new Dictionary<MissionTypes, Sprite>();

        protected override void onAwake()
        {
            string[][] rows = CSVUtilities.csvTo2dArray(((TextAsset)Resources.Load("CSVs/MissionAssetsCSV")).text);
            for (int i = 1; i < rows.Length; i++)
            {
                MissionTypes type = (MissionTypes)System.Enum.Parse(typeof(MissionTypes), rows[i][0]);
                missionRows[type] = rows[i];
                missionImages[type] = Resources.Load<Sprite>("MissionImages/" + rows[i][3]);
            }
        }

        public string GetTitleForMissionType(MissionTypes type)
        {
            return missionRows[type][1];
        }

        public string MissionsFlavourText(MissionTypes type)
        {
            return missionRows[type][2];
        }

        public Sprite GetImageForMissionType(MissionTypes type)
        {
            return missionImages[type];
        }
    }
}
