/*
 * Creates the face sprite lists and the background palette on awake, then draws a recruit's face
 * onto a panel by indexing them with the values of an int array.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    public class FaceGenerator : Manager<FaceGenerator>
    {
        public ColorPalette BackgroundsPalette { get; private set; }

        public FaceAssets faceAssets;

        protected override void onAwake()
        {
            faceAssets = new FaceAssets();
            BackgroundsPalette = Resources.Load<ColorPalette>("Face Images/Background Colors");
        }

        public void DisplayFace(Transform recruitPanel, int[] face)
        {
            // face[6] picks the palette color used for both Extras and Background; face[0] to
            // face[3] and face[5] index sprite lists, and face[4] is not read here.
            recruitPanel.Find("Extras").GetComponent<Image>().color = BackgroundsPalette.GetColor(face[6]);
            recruitPanel.Find("Background").GetComponent<Image>().color = BackgroundsPalette.GetColor(face[6]);
            recruitPanel.Find("Facebase").GetComponent<Image>().sprite = faceAssets.faceBases[face[0]];
            recruitPanel.Find("Hairstyle").GetComponent<Image>().sprite = faceAssets.hairStyles[face[1]];
            recruitPanel.Find("Eyebrows").GetComponent<Image>().sprite = faceAssets.eyebrowsList[face[2]];
            recruitPanel.Find("Facial Hair").GetComponent<Image>().sprite = faceAssets.facialHairStyles[face[3]];
            recruitPanel.Find("Shirt").GetComponent<Image>().sprite = faceAssets.shirts[face[5]];
        }
    }
}
