using Common.Constants;
using LpClient.GUI.GalaxyMap;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class EscapeStep : TUT_TapNGUIElement
    {
        public GalaxyMapButton GalaxyMapButton;

        /// <summary>
        /// Blocks building selection and disables the map button. A click handler is added to the
        /// button, and it is added again each time this step is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            ToggleBuildingSelectionPermission(false);
            GalaxyMapButton.Disable();
            GalaxyMapButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                // Centers the camera on the origin, then hides the button and advances.
                SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(
                    Vector2.zero, Conf.Instance.ZoomConstant.ObjectFocuserSpeed);

                GalaxyMapButton.gameObject.SetState(false);

                GoToNextStep();
            }));
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ToggleBuildingSelectionPermission(true);
        }
    }
}
