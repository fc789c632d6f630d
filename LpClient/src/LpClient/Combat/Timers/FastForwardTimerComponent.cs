/*
 * Passes fast-forward view calls on to a button object. Every method does nothing when no button
 * is assigned. Showing and hiding toggle the object's state. The pressed and not-pressed calls go
 * to the FastForwardButton component on the same object.
 */
using Combat.Timers;
using LpClient.Combat.UI;
using UnityEngine;
using LpClient.Utility;

namespace LpClient.Combat.Timers
{
    public class FastForwardTimerComponent : MonoBehaviour, IFastForwardTimerView
    {
        public GameObject button;
        private Color defaultColor;
        
        public void ShowButton()
        {
            if (button != null)
                button.SetState(true);
        }

        public void HideButton()
        {
            if (button != null)
                button.SetState(false);
        }

        public void SetPressed()
        {
            if (button != null)
            {
                // The component is looked up on every call and is expected on the button object
                // itself.
                var fastForwardButton = button.GetComponent<FastForwardButton>();
                fastForwardButton.FastForwardEnabled();
            }
        }

        public void SetNotPressed()
        {
            if (button != null)
            {
                var fastForwardButton = button.GetComponent<FastForwardButton>();
                fastForwardButton.FastForwardDisabled();
            }
        }
    }
}
