/*
 * Draws two horizontal fill bars that share the first bar's width and start point. A fill rate of
 * NaN becomes 0, and the rate is clamped to the range 0 to 1. The rate scales a bar along x and
 * shifts its center by half the filled width.
 */
using UnityEngine;
using LpClient.UIRevamped._Generic;

namespace LpClient.GUI
{
    public class DoubleBarPanelClip : AbstractBar
    {
        public UI2DSprite BarGraphic;
        public UI2DSprite SecondBarGraphic;

        float  _secondBarFillRate;

        protected float Width;
        protected Vector3 OriginPos;

        public float SecondBarFillRate 
        {
            get 
            { 
                return _secondBarFillRate; 
            } 
            set 
            {
                _secondBarFillRate = value;
                ChangeSecondBarGraphic(_secondBarFillRate);
            }
        }

        private void Awake()
        {
            Width = BarGraphic.width;
            // OriginPos is the first bar's center moved left by half its width.
            OriginPos = BarGraphic.transform.localPosition - new Vector3(Width/2, 0, 0);

            if (float.IsNaN(Width))
            {
                Width = 0;
            }

            // Both bars start empty.
            ChangeBarGraphic(0f);
            ChangeSecondBarGraphic(0f);
        }

        protected override void ChangeBarGraphic(float fillRate)
        {
            if (float.IsNaN(fillRate))
            {
                fillRate = 0f;
            }

            fillRate = Mathf.Clamp(fillRate, 0f, 1f);
            // For example, with Width 200 and a fill rate of 0.5, the center sits at OriginPos +
            // 50 and the x scale is 0.5, so a 100-wide bar starts at OriginPos.
            BarGraphic.transform.localPosition = OriginPos + new Vector3(Width * fillRate/2, 0, 0);
            BarGraphic.transform.localScale = new Vector3(fillRate, 1f, 1f);
        }

        protected void ChangeSecondBarGraphic(float fillRate)
        {
            if (float.IsNaN(fillRate))
            {
                fillRate = 0f;
            }

            fillRate = Mathf.Clamp(fillRate, 0f, 1f);
            // The second bar reuses the first bar's Width and OriginPos, so both grow from the
            // same point.
            SecondBarGraphic.transform.localPosition = OriginPos + new Vector3(Width * fillRate/2, 0, 0);
            SecondBarGraphic.transform.localScale = new Vector3(fillRate, 1f, 1f);
        }
    }
}
