/*
 * Animates a bar by scaling a sprite's x from 0 up to a target fill rate along a curve.
 * ChangeBarGraphic cleans the value, stops any running animation and starts DisplayBar. Each frame
 * DisplayBar passes the capped curve value to ChangeFillRate, which sets the scale and forwards
 * the same value to the base class's ChangeBarGraphic.
 */
using UnityEngine;
using System.Collections;
using LpClient.UIRevamped._Generic;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    /// Bar progression depution to scale and filling curve to fill it up
    /// </summary>
    public class BarScaleFilling : AbstractBar
    {
        public UI2DSprite BarGraphic;

        [Header("filling curve")]
        public float BarFillTime = 0.5f;
        public AnimationCurve BarFillCurve;

        private IEnumerator DisplayBar(float start, float end)
        {
            var current = start;
            var elapsed = 0f;

            while (current <= end)
            {
                elapsed += Time.deltaTime;
                // Curve output 1 maps to end; larger outputs are capped by the Min below, so the
                // scale never exceeds the target.
                var progress = start + BarFillCurve.Evaluate(elapsed / BarFillTime) * (end - start);

                current = Mathf.Min(end, progress);

                ChangeFillRate(current);
                yield return null;
            }

            yield return null;
        }

        protected override void ChangeBarGraphic(float fillRate)
        {
            if (float.IsNaN(fillRate))
            {
                fillRate = 0;
            }
            // NaN becomes 0 and the rate is clamped here, before the animation, because
            // ChangeFillRate applies its value unchecked.
            fillRate = Mathf.Clamp(fillRate, 0f, 1f);

            StopAllCoroutines();
            // Every update replays the animation from 0, not from the fill currently shown.
            StartCoroutine(DisplayBar(0F, fillRate));
        }

        protected void ChangeFillRate(float fillRate)
        {
            BarGraphic.transform.localScale = new Vector3(fillRate, 1, 1);
            base.ChangeBarGraphic(fillRate);
        }
    }
}
