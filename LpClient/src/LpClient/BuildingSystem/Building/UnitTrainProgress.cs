/*
 * Drives a building's training timer. Once the building has a server id, it subscribes to training
 * changes for that id. On each change it shows elapsed against total training time in a lazily
 * created timer display, or hides the display outside build mode or while the building is under
 * construction. The listener is removed again on disable.
 */
using System;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public class UnitTrainProgress : MonoBehaviour
    {
        private BuildingConstruction _constructor;
        private BuildingProperties _properties;
        private TimerDisplay _timerDisplay;
        public Transform TimerDisplayPrefab;

        public bool IsTraining
        {
            get { return UnitTrainedManager.Instance.IsTraining(_properties.BuildingCommon.Id); }
        }

        public TimerDisplay TimerDisplay
        {
            // Created on first access and then kept. It follows this building and is parented to
            // it, so later calls reuse the same instance.
            get
            {
                if (_timerDisplay == null)
                {
                    _timerDisplay = Instantiate(TimerDisplayPrefab).GetComponent<TimerDisplay>();
                    _timerDisplay.GetComponent<TransformFollowing>().Target = transform;
                    _timerDisplay.transform.parent = transform;
                    _timerDisplay.Use5MinuteDisplay = true;
                }

                return _timerDisplay;
            }
        }

        private void Awake()
        {
            _constructor = GetComponent<BuildingConstruction>();
            _properties = GetComponent<BuildingProperties>();
        }

        private void OnEnable()
        {
            // An empty id means the server data has not arrived yet, so registration waits for the
            // initialization event; otherwise it happens at once.
            if (_properties.BuildingCommon.Id == Guid.Empty)
            {
                _properties.OnInitializedWithServerData += RegisterChangeListener;
            }
            else
            {
                RegisterChangeListener();
            }
        }

        private void OnDisable()
        {
            UnRegisterChangeListener();
        }

        private void RegisterChangeListener()
        {
            // Refreshes right away so the display is correct before the first change notification.
            UpdateTimer();
            UnitTrainedManager.Instance.RegisterTrainingChangeListener(_properties.BuildingCommon.Id, UpdateTimer);
        }

        private void UnRegisterChangeListener()
        {
            UnitTrainedManager.Instance.UnRegisterTrainingChangeListener(_properties.BuildingCommon.Id, UpdateTimer);
        }

        private void UpdateTimer()
        {
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Build &&
                !_constructor.IsConstructing)
            {
                Guid commonId = _properties.BuildingCommon.Id;
                float total = UnitTrainedManager.Instance.GetTotalTrainingTime(commonId);
                double timeLeft = UnitTrainedManager.Instance.GetTrainingTimeLeft(commonId);

                // Elapsed time is the total minus what remains: a total of 60 with 20 left shows
                // 40 of 60.
                double currentTime = total - timeLeft;
                TimerDisplay.SetTimer(currentTime, total);
                TransformFollowingOffsetter.UpdateOffset(TimerDisplay.transform, transform);
            }
            else
            {
                TimerDisplay.SetState(false);
            }
        }

    }
}
