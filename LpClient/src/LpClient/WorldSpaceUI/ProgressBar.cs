/*
 * A world-space bar that fills from the left. FillRate scales the inner bar on X and shifts its
 * centre from LeftMost by half the filled width.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.WorldSpaceUI
{
    public class ProgressBar : MonoBehaviour
    {
        public Transform InnerBar;
        public float Width;
        public Transform LeftMost;

        private float _fillRate;

        public float FillRate
        {
            get { return _fillRate; }
            set
            {
                // Out-of-range values are dropped, not clamped. Setting 1.2 keeps the previous
                // fill.
                if (0 <= value && value <= 1)
                {
                    _fillRate = value;
                    displayProgress();
                }
            }
        }

        private void displayProgress()
        {
            InnerBar.localScale = new Vector3(_fillRate, InnerBar.localScale.y, InnerBar.localScale.z);
            // With Width 10 and a fill of 0.4, the scale is 0.4 and the shift is 2. When the bar's
            // full width equals Width, this keeps its left edge at LeftMost.
            InnerBar.localPosition = LeftMost.localPosition
                                     + new Vector3(Width / 2 * _fillRate, 0, 0);
        }
    }
}
