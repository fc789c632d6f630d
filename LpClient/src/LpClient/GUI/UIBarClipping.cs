/*
 * Every LateUpdate, clamps Amount into 0..Total, shifts the clip panel left by the empty share of
 * the background width and writes "Amount/Total" to the optional label.
 */
using UnityEngine;

namespace LpClient.GUI
{
    public class UIBarClipping : MonoBehaviour
    {
        public UIPanel Clipper;
        public UISprite BarBackground;
        public UILabel AmountLabel;

        public float Amount;
        public bool useAmountLabel = true;
        public float Total = 10f;

        // Update is called once per frame
        void LateUpdate()
        {
            Amount = Mathf.Clamp(Amount, 0, Total);
            // Example: width 200, Amount 4 and Total 10 give an offset of -120.
            Clipper.clipOffset = new Vector2(-BarBackground.width*(1 - Amount/Total), 0);

            if (useAmountLabel && AmountLabel != null)
            {
                AmountLabel.text = Amount.ToString("0") + "/" + Total.ToString("0");
            }
        }

    }
}
