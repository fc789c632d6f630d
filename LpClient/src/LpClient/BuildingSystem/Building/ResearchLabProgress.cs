/*
 * Shows a countdown timer over the research lab while a unit upgrade runs. In the Build state
 * only, Update calls UpdateStatus when the building's construction flag or UnitUpgradeController's
 * current upgrade changes. UpdateStatus hides the timer during construction. Otherwise it starts
 * the timer from the upgrade's start time and duration, with a callback that finishes the upgrade.
 */
using System;
using LpClient.GameState;
using LpClient.Network;
using LpClient.NewInputSystem;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.WorldSpaceUI;

namespace LpClient.BuildingSystem.Building
{
    public class ResearchLabProgress : MonoBehaviour
    {
        /// <summary>
        /// Created on first read from TimerDisplayPrefab, parented to and following this building,
        /// with the five-minute display mode on.
        /// </summary>
        public TimerDisplay TimerDisplay
        {
            get
            {
                if (_timerDisplay == null) {
                    _timerDisplay = Instantiate(TimerDisplayPrefab).GetComponent<TimerDisplay>();
                    _timerDisplay.GetComponent<TransformFollowing>().Target = transform;
                    _timerDisplay.transform.parent = transform;
                    _timerDisplay.Use5MinuteDisplay = true;
                }

                return _timerDisplay;
            }
        }

        public Transform TimerDisplayPrefab;

        TimerDisplay _timerDisplay;

        BuildingConstruction _constructor;

        /// <summary>
        /// Starts false, so a building that is already constructing on the first Build-state frame
        /// triggers UpdateStatus.
        /// </summary>
        bool _constructorLastState;
        
        UnitUpgradeCommon _lastUpgrading;

        public bool IsUpgrading { get { return Singleton<UnitUpgradeController>.Instance.GetCurrentUpgrading() != null; } }

        void Awake()
        {
            _constructor = GetComponent<BuildingConstruction>();
            // Reading TimerDisplay here creates the timer, hidden, before any Update runs.
            TimerDisplay.SetState(false);
        }

        void Update()
        {
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Build) {
                // Because of the else, an upgrade change seen in the same frame as a construction
                // change is picked up on a later frame.
                if (_constructor.IsConstructing != _constructorLastState) {
                    _constructorLastState = _constructor.IsConstructing;
                    UpdateStatus();
                }
                else if (Singleton<UnitUpgradeController>.Instance != null && Singleton<UnitUpgradeController>.Instance.GetCurrentUpgrading() != _lastUpgrading) {
                    _lastUpgrading = Singleton<UnitUpgradeController>.Instance.GetCurrentUpgrading();
                    UpdateStatus();
                }
            }
        }

        void UpdateStatus()
        {
            if (_constructor.IsConstructing) {
                TimerDisplay.SetState(false);
            }
            else if (Singleton<UnitUpgradeController>.Instance != null) {
                var unitUpgrading = Singleton<UnitUpgradeController>.Instance.GetCurrentUpgrading();

                if (unitUpgrading != null) {
                    var constant = Common.Constants.Conf.Instance.GetUnitConstant(unitUpgrading.UnitType);

                    Action onComplete = () => { Singleton<UnitUpgradeController>.Instance.FinishUpgrading((UnitType)unitUpgrading.UnitType); };

                    // Passes the elapsed seconds since the upgrade started and the duration for
                    // its level. For example, an upgrade started 30 seconds ago with
                    // UpgradeTime[Level] of 120 passes 30 and 120.
                    TimerDisplay.SetTimer(ServerTime.UtcNow.Subtract(unitUpgrading.StartTime).TotalSeconds, constant.UpgradeTime[unitUpgrading.Level], onComplete);
                    TransformFollowingOffsetter.UpdateOffset(TimerDisplay.transform, transform);
                    TimerDisplay.SetState(true);
                }
                else {
                    TimerDisplay.SetState(false);
                }
            }
        }
    }
}
