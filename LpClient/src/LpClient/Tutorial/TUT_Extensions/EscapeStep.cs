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

        private EventDelegate _clickDelegate;

        /// <summary>
        /// Blocks building selection and disables the map button. A click handler is put first on
        /// the button, so it runs before the step's own handler ends the step; it is removed when
        /// the step is disabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            ToggleBuildingSelectionPermission(false);
            GalaxyMapButton.Disable();
            GalaxyMapButton.GetComponent<UIButton>().onClick.Insert(0, _clickDelegate = new EventDelegate(() =>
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
            GalaxyMapButton.GetComponent<UIButton>().onClick.Remove(_clickDelegate);
        }
    }
}
