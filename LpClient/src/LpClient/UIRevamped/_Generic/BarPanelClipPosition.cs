/*
 * Shows a fill rate by sliding a sprite sideways without scaling it: at 0 it sits one full width
 * left of the origin, and at 1 it sits at the origin.
 */
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    /// Bar progression depution to clip tool and positionnement to fill it up
    /// </summary>
    public class BarPanelClipPosition : AbstractBar
    {
        public UI2DSprite BarGraphic;
        protected float Width;
        protected Vector3 OriginPos = Vector3.zero;

        private void Awake()
        {
            Width = BarGraphic.width;
            if (float.IsNaN(Width))
            {
                Width = 0;
            }
            // Fixed in Awake from the width at that time; later width changes affect only the step
            // size.
            OriginPos = Vector3.zero - new Vector3(Width, 0F, 0F);
        }

        protected override void ChangeBarGraphic(float fillRate)
        {
            // NaN is shown as an empty bar.
            if (float.IsNaN(fillRate))
            {
                fillRate = 0;
            }
            Width = BarGraphic.width;

            fillRate = Mathf.Clamp(fillRate, 0f, 1f);

            // Example: width 300 and rate 0.25 give x = -300 + 75 = -225.
            BarGraphic.transform.localPosition = OriginPos + new Vector3(Width * fillRate, 0F, 0F);
        }
    }
}
