/*
 * On each click of the required UI button, clears the pressed object of NGUI's current touch, so
 * that touch no longer holds a pressed object after the click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LpClient.WorldSpaceUI
{
    [RequireComponent(typeof(Button))]
    public class WorldSpaceButtonPreventTapPassing : MonoBehaviour
    {
        void Awake()
        {
            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PreventTapPassing);
            }
        }

        public void PreventTapPassing()
        {
            // When no touch is current, there is nothing to clear.
            if (UICamera.currentTouch != null)
            {
                UICamera.currentTouch.pressed = null;
            }
        }
    }
}
