/*
 * Drives a building's construction state: a flag and start time held on the shared BuildingCommon
 * record, the under-construction graphic, and a countdown display created only when first needed.
 * StartConstruction and ApplyAllianceSpeedUpBoost change the record, then UpdateTimer turns the
 * server-time remaining into elapsed and total seconds for the display. The display receives
 * HandleTimerFinished as its finish callback, which reports completion to BuildingManager, plays
 * the finish sound and raises OnConstructionDone. InitializeConstrutionState brings the timer and
 * graphic in line with a record that already exists.
 */
using System;
using CommonData.EntityCommons;
using Common.Constants;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.GameState;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.BuildingSystem.Building
{
    /// <summary>
    /// Component that handles building construction and acceleration. Used only with Buildings.
    /// Dependency is the BuildingProperties script component in the Prefab
    /// </summary>
    public class BuildingConstruction : MonoBehaviour
    {
        public event Action OnConstructionStarted = () => { }; public event Action OnConstructionDone = () => { };
        public Transform buildingGraphic;
        public Transform constructingGraphic;
        public Transform TimerDisplayPrefab;

        private BuildingProperties _buildingProperties;
        private TimerDisplay _timerDisplay;


        /// <summary>
        /// Reads and writes the flag on the shared BuildingCommon, so other holders of that record
        /// see the change; setting it also toggles the construction graphic.
        /// </summary>
        public bool IsConstructing
        {
            get { return BuildingCommon.IsUpgrading; }
            private set
            {
                BuildingCommon.IsUpgrading = value;
                DisplayGraphic(BuildingCommon.IsUpgrading);
            }
        }

        /// <summary>
        /// Created on first access from TimerDisplayPrefab, made to follow this building and
        /// parented to it; code that must not create it checks _timerDisplay instead.
        /// </summary>
        public TimerDisplay TimerDisplay
        {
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

        private BuildingProperties BuildingProperties
        {
            get
            {
                if (_buildingProperties == null)
                {
                    _buildingProperties = GetComponent<BuildingProperties>();
                }
                return _buildingProperties;
            }
        }

        private BuildingCommon BuildingCommon { get { return BuildingProperties.BuildingCommon; } }

        public void InitializeConstrutionState()
        {
            UpdateTimer();
            DisplayGraphic(IsConstructing);
        }

        /// <summary>
        /// Pending resources are collected first, except at level 0. The start stamp uses
        /// ServerTime so later remaining-time calculations share the same clock.
        /// </summary>
        public void StartConstruction()
        {
            ResourceCollector resourceCollector = GetComponent<ResourceCollector>();
            if (resourceCollector != null && BuildingProperties.BuildingCommon.Level != 0)
            {
                resourceCollector.Collect();
            }
            if (BuildingProperties.BuildingCommon != null)
            {
                IsConstructing = true;
                BuildingCommon.UpdateTimeStamp = ServerTime.UtcNow;
            }
            UpdateTimer();
            OnConstructionStarted();
        }

        public void ApplyAllianceSpeedUpBoost(float percentage)
        {
            var timeLeft = BuildingConstructionLogic.GetTimeLeft(BuildingCommon, ServerTime.UtcNow);
            // Percentage is on a 0-100 scale: with 600 seconds left and 25, (600/100)*25 gives
            // 150, and the start stamp moves 150 seconds earlier before the timer is refreshed.
            // The cast drops fractional seconds.
            var secondToDecrease = (int)((timeLeft.TotalSeconds/100) * percentage);
            BuildingCommon.UpdateTimeStamp = BuildingCommon.UpdateTimeStamp.AddSeconds(-secondToDecrease);
            
            UpdateTimer();
        }

        public void DisplayGraphic(bool isUpgrading)
        {
            if (CanDisplayContruction())
            {
                constructingGraphic.gameObject.SetState(isUpgrading);
            }
        }

        /// <summary>
        /// Walls never show the construction graphic while the game is in View or Attack state;
        /// every other type and state allows it.
        /// </summary>
        private bool CanDisplayContruction()
        {
            var currentState = GameStateManager.Instance.CurrentState();
            if (currentState == GameState.GameState.View || currentState == GameState.GameState.Attack)
            {
                if (_buildingProperties.Type == BuildingType.Wall)
                {
                    return false;
                }
            }
            return true;
        }

        private void UpdateTimer()
        {
            if (IsConstructing)
            {
                TimeSpan timeLeft = BuildingConstructionLogic.GetTimeLeft(BuildingProperties.BuildingCommon, ServerTime.UtcNow);
                // Upgrade time is indexed by the current level; with 3600 total and 900 seconds
                // left, the display receives 2700 elapsed of 3600.
                double totalTime = BuildingProperties.BuildingConstantData.UpgradeTime[BuildingCommon.Level];

                double secondsLeft = timeLeft.TotalSeconds;

                UpdateTimer(totalTime - secondsLeft, totalTime);
            }
            else
            {
                // The field is checked rather than the property so that an idle building never
                // instantiates a display just to hide it.
                if (_timerDisplay != null)
                {
                    TimerDisplay.SetState(false);
                }
            }
        }

        private void UpdateTimer(double elapsedSeconds, double totalSeconds)
        {
            // Outside Build state nothing is shown or created; reading TimerDisplay here is what
            // creates the display on first use.
            var inBuildMode = GameState.GameStateManager.Instance.CurrentState() == GameState.GameState.Build;

            if (inBuildMode && TimerDisplay != null)
            {
                TimerDisplay.SetTimer(elapsedSeconds, totalSeconds, HandleTimerFinished);
                TransformFollowingOffsetter.UpdateOffset(TimerDisplay.transform, BuildingProperties.transform);
                TimerDisplay.SetState(true);
            }
        }

        /// <summary>
        /// Invoked by the TimerDisplay when the countdown ends, passing the current server time to
        /// BuildingManager.
        /// </summary>
        private void HandleTimerFinished()
        {
            BuildingManager.instance.OnFinishedBuildingConstruction(BuildingCommon, ServerTime.UtcNow);
            BuildingProperties.BuildingCommon = BuildingCommon;

            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.UpgradeFinishedNormal);

            OnConstructionDone();
        }
    }
}
