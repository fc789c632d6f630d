/*
 * Swaps a UIButton's default colour between a stored normal colour and its disabled colour
 * according to isEnabled. The normal colour is captured once, in Awake or at the first UpdateColor
 * call, before any swap overwrites defaultColor. UpdateColor then applies the matching colour. If
 * a child has AutoSameColorButton, UpdateColor also asks it to apply its colour and sets its hover
 * and pressed colours to a fixed grey.
 */
using UnityEngine;
using LpClient.GUI.Generic.AutoScripts;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    /// Automatically sets disabled and normal colors on a button. Also allows you to manually refresh the color.
    /// </summary>
    public class ButtonDisabledColor : MonoBehaviour
    {
        public UIButton Button;
        private Color _normalColor;
        static Color DisabledPressedColor = new Color(0.7F, 0.7F, 0.7F, 1.0F);
        /// <summary>
        /// Guards the one-time capture: after a disabled swap, defaultColor holds the disabled
        /// colour, so capturing again would lose the normal one.
        /// </summary>
        private bool _normalColorSet = false;

        private void Awake()
        {
            CheckInitialDefaultColor();
        }

        /// <summary>
        /// Refresh button colors manually.
        /// </summary>
        public void UpdateColor()
        {
            CheckInitialDefaultColor();
            UpdateColor(IsButtonEnabled());
        }

        private void CheckInitialDefaultColor()
        {
            // Falls back to a UIButton on the same object when none is assigned.
            if (Button == null)
            {
                Button = GetComponent<UIButton>();
            }
            if (Button != null && !_normalColorSet)
            {
                _normalColor = Button.defaultColor;
                _normalColorSet = true;
            }
        }

        /// <summary>
        /// Applies the normal or the disabled color depending on the button state.
        /// </summary>
        private void UpdateColor(bool buttonState)
        {
            // The public UpdateColor runs the capture first, so _normalColor is set before it is
            // applied here.
            if (!buttonState)
            {
                Button.defaultColor = Button.disabledColor;
            }
            else
            {
                Button.defaultColor = _normalColor;
            }

            // GetComponentInChildren also searches the button's own object, not only its children.
            AutoSameColorButton autoSameColorButton = Button.GetComponentInChildren<AutoSameColorButton>();
            if (autoSameColorButton != null)
            {
                autoSameColorButton.ApplySameColor();
                UIButton buttonComponent = autoSameColorButton.GetComponent<UIButton>();
                // These are set to the same opaque light grey whether the button is enabled or
                // not.
                buttonComponent.hover = DisabledPressedColor;
                buttonComponent.pressed = DisabledPressedColor;
            }
        }

        private bool IsButtonEnabled()
        {
            return Button != null && Button.isEnabled;
        }

        /// <summary>
        /// Only stores the colour; it shows at the next UpdateColor call with the button enabled.
        /// </summary>
        public void UpdateNormalColor(Color color)
        {
            _normalColor = color;
        }
    }
}
