/*
 * Extends the two-bar clip with a third bar graphic, which is redrawn from ThirdBarFillRate
 * whenever that property is set.
 */
using UnityEngine;

namespace LpClient.GUI
{
    public class TrippleBarPanelClip : DoubleBarPanelClip
    {
        public UI2DSprite ThirdBarGraphic;

        private float _thirdBarFillRate;

        public float ThirdBarFillRate
        {
            get
            {
                return _thirdBarFillRate;
            }
            set
            {
                _thirdBarFillRate = value;
                ChangeThirdBarGraphic(_thirdBarFillRate);
            }
        }

        protected void ChangeThirdBarGraphic(float fillRate)
        {
            // Mathf.Clamp passes NaN through unchanged, so NaN is turned into zero first.
            if (float.IsNaN(fillRate))
            {
                fillRate = 0;
            }

            fillRate = Mathf.Clamp(fillRate, 0, 1);
            
            // Example: Width 200 and fill 0.5 give an x offset of 50 from OriginPos and an x scale
            // of 0.5.
            ThirdBarGraphic.transform.localPosition = OriginPos + new Vector3(Width * fillRate / 2f, 0, 0);
            ThirdBarGraphic.transform.localScale = new Vector3(fillRate, 1, 1);
        }
    }
}
