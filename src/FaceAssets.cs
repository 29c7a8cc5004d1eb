/*
 * Loads each face-part sprite folder from Resources into its own list when constructed, plus the
 * single dead-face sprite; FaceGenerator picks entries from these lists by index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Heist
{
    public class FaceAssets
    {
        public List<Sprite> faceBases;
        public List<Sprite> hairStyles;
        public List<Sprite> eyebrowsList;
        public List<Sprite> facialHairStyles;
        public List<Sprite> shirts;
        public List<Sprite> extras;
        public Sprite deadFace;


        public FaceAssets()
        {
            // Each list is as long as its folder's sprite count, so face indices must stay below
            // it.
            faceBases = new List<Sprite>(Resources.LoadAll<Sprite>("Face Images/Facebases"));
            hairStyles = new List<Sprite>(Resources.LoadAll<Sprite>("Face Images/Hairstyles"));
            eyebrowsList = new List<Sprite>(Resources.LoadAll<Sprite>("Face Images/Eyebrows"));
            facialHairStyles = new List<Sprite>(Resources.LoadAll<Sprite>("Face Images/Facial Hairstyles"));
            shirts = new List<Sprite>(Resources.LoadAll<Sprite>("Face Images/Shirts"));
            extras = new List<Sprite>(Resources.LoadAll<Sprite>("Face Images/Extras"));
            deadFace = Resources.Load<Sprite>("Face Images/Special/Icon_dead");
        }

    }
}
