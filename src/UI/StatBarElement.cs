/*
 * Fills an image bar with one recruit stat relative to RecruitStats.Max, growing the fill along an
 * animation curve after StartAnimating. UpdateElement only stores the recruit's stats, so it must
 * run before StartAnimating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI
{
    public class StatBarElement : RecruitUIElement
    {
        [SerializeField] private Stats targetStat;
        [SerializeField] private Image statBar;

        [SerializeField]
        private float animationTime;
        [SerializeField]
        private AnimationCurve fillAnimation;

        // The target stats where the stat is retrieved from
        private RecruitStats target;

        float timer;
        bool animating;

        void Update()
        {
            if (animating)
            {
                timer += Time.deltaTime;

                if (timer > animationTime)
                {
                    // The last frame draws the curve's end, so the bar reaches the final fill.
                    statBar.fillAmount = target.GetStat(targetStat) / RecruitStats.Max * fillAnimation.Evaluate(1f);
                    stopAnimating();
                }
                else
                {
                    float stat = target.GetStat(targetStat);
                    // With the stat at half of RecruitStats.Max and the curve at 0.8, the fill is
                    // 0.4. The stat is read every frame, so a change shows during the animation.
                    statBar.fillAmount = stat / RecruitStats.Max * fillAnimation.Evaluate(timer / animationTime);
                }
            }
        }

        private void stopAnimating()
        {
            animating = false;
            // Zeroing the timer lets the next StartAnimating replay the fill from the curve's
            // start.
            timer = 0;
        }

        public void StartAnimating()
        {
            animating = true;
        }

        public override void UpdateElement(Recruit target)
        {
            this.target = target.Stats;
        }
    }
}
