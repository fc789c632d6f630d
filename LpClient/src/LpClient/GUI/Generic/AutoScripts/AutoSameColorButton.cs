/*
 * Copies the default, hover, pressed and disabled colours from a target UIButton onto this
 * object's UIButton when enabled, in play and edit mode. Without an assigned target it uses the
 * parent and stores that choice. If either button is missing, nothing changes.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    [ExecuteInEditMode]
    public class AutoSameColorButton : MonoBehaviour
    {
        public Transform TargetTransform;

        void OnEnable()
        {
            ApplySameColor();
        }

        public void ApplySameColor()
        {
            if (TargetTransform == null)
            {
                TargetTransform = transform.parent;
            }

            if (TargetTransform != null)
            {
                var button = GetComponent<UIButton>();
                var targetButton = TargetTransform.GetComponent<UIButton>();

                if (button && targetButton)
                {
                    button.defaultColor = targetButton.defaultColor;
                    button.hover = targetButton.hover;
                    button.pressed = targetButton.pressed;
                    button.disabledColor = targetButton.disabledColor;
                }
            }
        }
    }
}
