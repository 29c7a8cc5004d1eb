/*
 * Animates a masked comparison panel open and closed by driving the mask's width and x position
 * from one animation curve. StartAnimating opens it over animationTime seconds and, after
 * statDelay, raises OnStartAnimatingStats. Close waits closeDelay seconds and then plays the same
 * curve backwards. Opening and the close wait share timer, so the close wait counts from zero once
 * opening stops.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Heist.UI
{
    [RequireComponent(typeof(Mask))]
    public class QuickCompare : MonoBehaviour
    {
        private Mask mask;
        [SerializeField] private float minMaskWidth;
        [SerializeField] private float minMaskPosX;
        [SerializeField] private float maxMaskWidth;
        [SerializeField] private float maxMaskPosX;
        [SerializeField] private float animationTime;
        [SerializeField] private AnimationCurve fillAnimation;
        [SerializeField] private float closeDelay;
        private float timer;
        private bool animating;

        private bool waitForClose;
        private float closeTimer;
        private bool animatingClose;

        [SerializeField] private float statDelay;
        private float statTimer;
        public UnityEvent OnStartAnimatingStats;


        // Use this for initialization
        void Start()
        {
            mask = GetComponent<Mask>();
        }

        // Update is called once per frame
        void Update()
        {
            // While opening, both timers advance from the same start, so with statDelay 0.3 the
            // event fires from the first frame past 0.3 s.
            if (animating)
            {
                timer += Time.deltaTime;
                statTimer += Time.deltaTime;

                if (timer > animationTime)
                {
                    StopAnimating();
                }
                else
                {
                    Vector2 size = mask.rectTransform.sizeDelta;
                    // Width and position scale with the curve value at the elapsed fraction: with
                    // animationTime 0.5 and timer 0.25, a curve value of 0.6 gives 0.6 ×
                    // maxMaskWidth.
                    float newX = maxMaskWidth * fillAnimation.Evaluate(timer / animationTime);
                    mask.rectTransform.sizeDelta = new Vector2(newX, size.y);

                    Vector2 pos = mask.rectTransform.anchoredPosition;
                    float newPosX = maxMaskPosX * fillAnimation.Evaluate(timer / animationTime);
                    mask.rectTransform.anchoredPosition = new Vector2(newPosX, pos.y);
                }

                if (statTimer > statDelay)
                {
                    // Once past the delay, this invokes on every frame until the opening ends and
                    // StopAnimating zeroes statTimer.
                    if (OnStartAnimatingStats != null)
                    {
                        OnStartAnimatingStats.Invoke();
                    }
                }
            }
            else if (waitForClose)
            {
                // This branch is reached only when the panel is not opening, so a Close requested
                // during opening starts its delay after opening ends.
                timer += Time.deltaTime;
                if (timer > closeDelay)
                {
                    waitForClose = false;
                    timer = 0;
                    animatingClose = true;
                    // Counting closeTimer down from animationTime runs the curve from 1 back
                    // toward 0.
                    closeTimer = animationTime;
                }
            }

            // This block runs apart from the branches above, so it keeps going even if opening
            // restarts, and in that frame it writes the mask last.
            if (animatingClose)
            {
                closeTimer -= Time.deltaTime;
                if (closeTimer < 0)
                {
                    animatingClose = false;
                    closeTimer = 0;
                }
                else
                {
                    Vector2 size = mask.rectTransform.sizeDelta;
                    float newX = maxMaskWidth * fillAnimation.Evaluate(closeTimer / animationTime);
                    mask.rectTransform.sizeDelta = new Vector2(newX, size.y);

                    Vector2 pos = mask.rectTransform.anchoredPosition;
                    float newPosX = maxMaskPosX * fillAnimation.Evaluate(closeTimer / animationTime);
                    mask.rectTransform.anchoredPosition = new Vector2(newPosX, pos.y);
                }
            }
        }

        void OnDisable()
        {
            // Resetting the timers means that re-enabling the panel never resumes an opening
            // halfway.
            StopAnimating();
        }

        public void StartAnimating()
        {
            animating = true;
        }
        public void StopAnimating()
        {
            animating = false; ;
            timer = 0;
            statTimer = 0;
        }

        public void Close()
        {
            waitForClose = true;
        }
    }
}
