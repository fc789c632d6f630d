/*
 * Controls the replay overlay and exposes it through a static Instance set in Awake. The speed
 * button cycles the replay speed through UpdatePumpComponent and relabels itself with the
 * localized prefix plus the returned speed. SetTimeRemaining starts the timer; only after that
 * does OnUpdate feed it frame time as FInt. ShowEndUi hides the normal replay controls.
 */
using Combat;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GUI;
using LpClient.Localization;
using LpClient.Utility.Generic;

namespace LpClient.Combat.UI
{
	public class ReplayUiManager : MonoBehaviour
    {
		bool _timerOn;
        
		public static ReplayUiManager Instance { get; private set; }

        public GenericButton SpeedButton;
        public CombatTimer Timer;
		public UpdatePumpComponent UpdatePumpComponent;
        public GameObject ReplayNormalUi;
        public UILabel PlayReplayAgainLabel;

        void Awake()
        {
            Instance = this;
			
			// The object deactivates itself right after registering Instance, so Instance can be
			// reached while the overlay is still hidden.
			gameObject.SetActive(false);
			ReplayNormalUi.SetActive(true);
			
            SpeedButton.OnButtonPressed += HandleSpeedButton;

            ReplaySpeed current = UpdatePumpComponent.GetCurrentReplaySpeed();
            SpeedButton.GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.Attack.ReplaySpeed + current;
            PlayReplayAgainLabel.text = LocalizationManager.Instance.Attack.ReplayPlayAgain;
        }

        public void Initialize (CombatTimer timer) {
            Timer = timer;
        }

        public void SetTimeRemaining (float totalTimeSeconds) 
		{
			CombatLog.Debug ("Setting time remaining for replay: " + totalTimeSeconds);
			Timer.StartTimer();
            Timer.TotalTime = new FInt(totalTimeSeconds);
			_timerOn = true;
        }
		
		public void OnUpdate(float deltaTime)
		{
			if (_timerOn)
			{
				Timer.OnUpdate(new FInt(deltaTime));
			}
		}

        void HandleSpeedButton () 
		{
			ReplaySpeed newSpeed = UpdatePumpComponent.ChangeReplaySpeed();
            SpeedButton.GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.Attack.ReplaySpeed + newSpeed;
        }

        public void ShowEndUi()
        {
            ReplayNormalUi.SetActive(false);
        }
	}
}
