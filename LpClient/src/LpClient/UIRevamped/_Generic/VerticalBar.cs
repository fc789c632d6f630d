/*
 * Sets a sprite's height to a fraction of a reference widget's height.
 */
using UnityEngine;
using LpClient.UIRevamped._Generic;
using LpClient.Utility;

namespace LpClient.UIRevamped._Generic
{
    public class VerticalBar : AbstractBar
    {
        public UIWidget BarMaxSize;
        public UI2DSprite BarGraphic;

        protected override void ChangeBarGraphic(float fillRate)
        {
            // A NaN rate leaves the bar as it was, unlike the other bars, which treat NaN as 0.
            if (!float.IsNaN(fillRate))
            {
                fillRate = Mathf.Clamp(fillRate, 0f, 1f);

                float fillHeight = BarMaxSize.height * fillRate;

                // Heights under 2 after truncation turn the graphic off through SetState; e.g. a
                // maximum of 150 and a rate of 0.01 give 1.5, which becomes 1.
                if ((int)fillHeight < 2)
                {
                    BarGraphic.SetState(false);
                }
                else
                {
                    BarGraphic.SetState(true);
                }

                // The height is truncated to whole units; a rate of 0.5 on 150 gives 75.
                BarGraphic.height = (int)fillHeight;
            }           
        }
    }
}
