/*
 * Extension methods for UI buttons. SetInteractable switches the button's interactable state, its
 * component's enabled state and its Image together, and shows a child named "DisabledState" only
 * when the button is not interactable. SetText writes the first Text found on the button or its
 * children.
 */
using LpClient.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.WorldSpaceUI
{
    public static class UnityButtonExtension
    {
        public static void SetInteractable(this Button button, bool interactable)
        {
            button.interactable = interactable;
            button.enabled = interactable;

            // The child is searched for even when inactive, so it can be found to be shown again.
            var disabledState = button.transform.FindChildIncludeInactive("DisabledState");
            if (disabledState != null)
            {
                disabledState.SetState(!interactable);
            }

            var image = button.GetComponent<Image>();
            if (image != null)
            {
                image.enabled = interactable;
            }
        }

        public static void SetText(this Button button, string text)
        {
            // Needs a Text on the button or one of its children.
            var component = button.GetComponentInChildren<Text>();
            component.text = text;
        }
    }
}
