/*
 * Draws a recruit's layered face from the FaceGenerator's asset lists, using entries of the
 * recruit's Face array as indices into each list. It keeps the last recruit it was given and
 * redraws it on every fixed step, so a change such as death shows without another call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI
{
    public class PortraitElement : RecruitUIElement
    {
        [SerializeField] private Image baseImage;
        [SerializeField] private Image hairImage;
        [SerializeField] private Image eyebrowsImage;
        [SerializeField] private Image shirtImage;
        [SerializeField] private Image facialHairImage;
        [SerializeField] private Image background;
        [SerializeField] private Image extras;

        private Recruit currentTarget;


        public override void UpdateElement(Recruit target)
        {
            if (currentTarget != target)
            {
                currentTarget = target;
            }

            // The background colour is set before the death check, so a dead recruit keeps its
            // coloured backdrop.
            background.color = Manager<FaceGenerator>.Instance.BackgroundsPalette.GetColor(target.Face[6]);
            if (target.CurrentState == RecruitState.Dead)
            {
                // A dead recruit shows only the dead-face sprite in the extras layer, and the
                // return leaves the face layers hidden until the recruit is no longer dead.
                extras.sprite = Manager<FaceGenerator>.Instance.faceAssets.deadFace;

                baseImage.enabled = false;
                hairImage.enabled = false;
                eyebrowsImage.enabled = false;
                facialHairImage.enabled = false;
                shirtImage.enabled = false;

                return;
            }

            // Face entries index the lists: 0 base, 1 hair, 2 eyebrows, 3 facial hair, 5 shirt and
            // 7 extras, with 6 choosing the background colour. An index past a list's end throws.
            baseImage.sprite = Manager<FaceGenerator>.Instance.faceAssets.faceBases[target.Face[0]];
            baseImage.enabled = true;
            hairImage.enabled = true;
            eyebrowsImage.enabled = true;
            facialHairImage.enabled = true;
            shirtImage.enabled = true;
            extras.enabled = true;

            hairImage.sprite = Manager<FaceGenerator>.Instance.faceAssets.hairStyles[target.Face[1]];
            eyebrowsImage.sprite = Manager<FaceGenerator>.Instance.faceAssets.eyebrowsList[target.Face[2]];
            facialHairImage.sprite = Manager<FaceGenerator>.Instance.faceAssets.facialHairStyles[target.Face[3]];
            shirtImage.sprite = Manager<FaceGenerator>.Instance.faceAssets.shirts[target.Face[5]];
            extras.sprite = Manager<FaceGenerator>.Instance.faceAssets.extras[target.Face[7]];
        }
        void FixedUpdate()
        {
            if (currentTarget != null)
            {
                UpdateElement(currentTarget);
            }
        }
    }
}
