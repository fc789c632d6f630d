/*
 * Extension helpers for NGUI buttons and transforms. They set child label text, recolour a button
 * with lighter hover and pressed states, and switch its enabled state. Afterwards each one
 * notifies the optional AutoSameColorButton or ButtonDisabledColor helpers so those colours
 * follow.
 */
using LpClient.GUI.Generic.AutoScripts;
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.GUI
{
    public static class NGUIExtensions
    {
        public static void SetText(this UIButton button, string text)
        {

            // This search includes inactive children, while SetInnerText finds only active ones.
            // Either method throws when no UILabel is found.
            var label = button.GetComponentInChildren<UILabel>(true);
            label.text = text;
        }

        public static void SetInnerText(this Transform t, string text)
        {
            var label = t.GetComponentInChildren<UILabel>();
            label.text = text;
        }

        public static void SetColor(this UIButton button, Color color)
        {
            button.defaultColor = color;
            // Lerp at 0.5 gives the midpoint towards white, so pure red (1, 0, 0) becomes (1, 0.5,
            // 0.5) for both hover and pressed.
            var color2 = Color.Lerp(color, Color.white, 50/100f);
            button.hover = color2;
            button.pressed = color2;

            var autoSameColorButton = button.GetComponentInChildren<AutoSameColorButton>();
            if (autoSameColorButton != null)
            {
                autoSameColorButton.ApplySameColor();
            }

            var colorButton = button.GetComponent<ButtonDisabledColor>();
            if (colorButton != null)
            {
                colorButton.UpdateNormalColor(color);
            }

        }

        public static void SetIsEnabled(this UIButton button, bool isEnabled)
        {
            // The helper is updated after isEnabled is assigned, so it runs with the new value
            // already set.
            button.isEnabled = isEnabled;
            var colorButton = button.GetComponent<ButtonDisabledColor>();
            if (colorButton != null)
            {
                colorButton.UpdateColor();
            }
        }
    }
}
