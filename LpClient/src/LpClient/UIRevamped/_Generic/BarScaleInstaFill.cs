using UnityEngine;
using LpClient.UIRevamped._Generic;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    /// Bar progression depution to scale and no filling curve, it goes directly (insta) to the final value
    /// </summary>
    public class BarScaleInstaFill : AbstractBar
    {
        public UI2DSprite BarGraphic;

        /// <summary>
        /// NaN is treated as empty and values are clamped to 0..1 before scaling, so the bar never
        /// inverts or overflows.
        /// </summary>
        protected override void ChangeBarGraphic(float fillRate)
        {
            if (float.IsNaN(fillRate))
            {
                fillRate = 0;
            }
            fillRate = Mathf.Clamp(fillRate, 0f, 1f);
            ChangeFillRate(fillRate);
        }

        protected void ChangeFillRate(float fillRate)
        {
            BarGraphic.transform.localScale = new Vector3(fillRate, 1, 1);
        }
    }
}
