/*
 * Sizes a bar widget from the fill rate held in the base class and shows the amount in an optional
 * label.
 */
using UnityEngine;

namespace LpClient.GUI
{
    public class UIBar : UIRevamped._Generic.AbstractBar
    {
        public UIWidget Bar;
        public UIWidget BarBackground;
        public UILabel AmountLabel;

        [Header("Custom Lenth Config")]
        public bool UseCustomLength;
        public float minLength;
        public float maxLength;
        
        private float _amount;
        public float Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                if (AmountLabel != null)
                {
                    // Format "0" drops the decimals with rounding, so 12.6 shows as 13; a missing
                    // label only stores the value.
                    AmountLabel.text = _amount.ToString("0");
                }
            }
        }

        protected override void ChangeBarGraphic(float fillRate)
        {

            if (Bar != null)
            {
                if (UseCustomLength)
                {
                    // Width runs from minLength to maxLength: min 20, max 220 and fill 0.5 give
                    // 120, and the int cast truncates.
                    Bar.SetDimensions((int)((maxLength - minLength) * _fillRate + minLength), Bar.height);
                }
                else if (BarBackground != null)
                {
                    // Width is the background's width times the fill rate, so 300 × 0.25 gives 75.
                    Bar.SetDimensions((int)(BarBackground.width * _fillRate), Bar.height);
                    Bar.SetDirty();
                }
            }
  
        }

    }
}
