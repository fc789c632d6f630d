/*
 * Tap step on a world building. It also completes when the building's "Selected" child becomes
 * active, which is checked every frame in Update. Selecting the building by other means therefore
 * counts as the tap.
 */
using LpClient.NewInputSystem;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_SelectBuilding : TUT_TapNonNGUIElement
    {
        private Transform _selectedTransform;

        /// <summary>
        /// False when no "Selected" child was found.
        /// </summary>
        private bool IsBuildingSelected
        {
            get
            {
                if (_selectedTransform == null)
                {
                    return false;
                }

                return _selectedTransform.gameObject.activeSelf;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Only non-button targets look up the "Selected" child.
            if (!TargetIsButton)
            {
                _selectedTransform = NonNGUITarget.transform.Find("Selected");
            }
        }

        protected override void HandleNonNGUIOnClick()
        {
            base.HandleNonNGUIOnClick();
            print("Extra steps can be added");
        }

        private void Update()
        {
            // Every frame in which the building shows as selected is handled like a click.
            if (IsBuildingSelected)
            {
                HandleNonNGUIOnClick();
            }
        }
    }
}
