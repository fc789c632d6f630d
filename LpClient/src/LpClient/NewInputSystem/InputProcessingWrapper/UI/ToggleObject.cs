/*
 * Switches its own GameObject on, off, or to the opposite of its current state.
 */
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class ToggleObject : MonoBehaviour
    {
        public void ToggleActive()
        {
            // activeSelf ignores parents, so this flips the object's own flag even when a parent
            // is inactive.
            gameObject.SetActive(!gameObject.activeSelf);
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
