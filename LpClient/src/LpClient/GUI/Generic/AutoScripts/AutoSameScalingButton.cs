/*
 * When enabled, copies the hover scale, pressed scale and duration from a target UIButtonScale
 * onto this object's own. It uses the parent when no target is set. If either component is
 * missing, nothing changes.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    public class AutoSameScalingButton : MonoBehaviour
    {

        public Transform TargetTransform;

        void OnEnable()
        {
            if (TargetTransform == null)
            {
                TargetTransform = transform.parent;
            }

            if (TargetTransform != null)
            {
                var button = GetComponent<UIButtonScale>();
                var targetButton = TargetTransform.GetComponent<UIButtonScale>();

                if (button && targetButton)
                {
                    button.hover = targetButton.hover;
                    button.pressed = targetButton.pressed;
                    button.duration = targetButton.duration;
                }
            }
        }
    }
}
