/*
 * Shows a fill rate by scaling a sprite along x and shifting it right by half the filled width.
 * Awake stores the sprite width and a base position half a width left of the origin. Each
 * ChangeBarGraphic call restarts DisplayBar, which each frame feeds curve-shaped values from 0
 * toward the target into ChangeFillRate.
 */
using LpClient.UIRevamped._Generic;
using System.Collections;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    /// Bar progression depution to clip tool and filling curve to fill it up
    /// </summary>
    public class BarPanelClipFilling : AbstractBar
    {
        public UI2DSprite BarGraphic;

        [Header("filling curve")]
        public float BarFillTime = 0.5f;

        public AnimationCurve BarFillCurve;

        protected float Width;
        /// <summary>
        /// Computed once in Awake; ChangeFillRate rereads Width but never recomputes this.
        /// </summary>
        protected Vector3 OriginPos = Vector3.zero;


        private void Awake()
        {
            Width = BarGraphic.width;
            if (float.IsNaN(Width))
            {
                Width = 0;
            }
            OriginPos = Vector3.zero - new Vector3(Width / 2, 0F, 0F);
        }

        private IEnumerator DisplayBar(float start, float end)
        {
            var current = start;
            var elapsed = 0f;

            // Each frame adds deltaTime and reads the curve at elapsed over BarFillTime; the
            // result is capped at end.
            while (current <= end)
            {
                elapsed += Time.deltaTime;
                // Example: start 0, end 0.8, BarFillTime 0.5; after 0.25 s the curve is read at
                // 0.5, and if it returns 0.5 the bar is at 0.4.
                var progress = start + BarFillCurve.Evaluate(elapsed / BarFillTime) * (end - start);

                current = Mathf.Min(end, progress);

                ChangeFillRate(current);
                yield return null;
            }

            yield return null;
        }

        protected override void ChangeBarGraphic(float fillRate)
        {
            StopAllCoroutines();
            // Every new rate replays the animation from an empty bar, and StopAllCoroutines ends
            // one still running.
            StartCoroutine(DisplayBar(0F, fillRate));
        }

        protected void ChangeFillRate(float fillRate)
        {
            // NaN is shown as an empty bar, and the clamp below keeps the rate in 0..1.
            if (float.IsNaN(fillRate))
            {
                fillRate = 0;
            }
            Width = BarGraphic.width;

            fillRate = Mathf.Clamp(fillRate, 0f, 1f);

            // Example: Width 200 gives OriginPos x of -100; rate 0.5 puts x at -50 with scale 0.5.
            BarGraphic.transform.localPosition = OriginPos + new Vector3(Width * (fillRate / 2F), 0F, 0F);
            BarGraphic.transform.localScale = new Vector3(fillRate, 1, 1);
        }
    }
}
