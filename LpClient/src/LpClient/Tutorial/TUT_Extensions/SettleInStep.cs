/*
 * Tap step for the settle-in button. It fills the button label with localized text once on Awake.
 * While the step is active, building selection and camera gestures are switched off; they are
 * switched back on when it is disabled. A tap advances the tutorial and switches the game to the
 * Build state.
 */
using LpClient.GameState;
using LpClient.Localization;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class SettleInStep : TUT_TapNGUIElement
    {
        public UILabel SettleInButtonText;

        protected override void Awake()
        {
            base.Awake();
            SettleInButtonText.text = LocalizationManager.Instance.UITexts.SettleInButton;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Blocked for the lifetime of the step so that only the button can be used; OnDisable
            // restores both settings.
            ToggleBuildingSelectionPermission(false);
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.SetCameraGestureHandlerState(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ToggleBuildingSelectionPermission(true);
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.SetCameraGestureHandlerState(true);
        }

        protected override void HandleNGUIOnClick()
        {
            // The tutorial advances first, then the state switches to Build with the second
            // argument set to true.
            GoToNextStep();
            GameStateManager.Instance.SwitchState(GameState.GameState.Build, true);
        }
    }
}
