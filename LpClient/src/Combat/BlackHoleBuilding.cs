/*
 * Runs a black hole defence as a cycle of recovery and active phases driven from the per-tick
 * update. The inherited periodic target check only refreshes _detectedUnits here. The black hole
 * update then either waits out RecoveryTimeSeconds, or, while active, re-scans every Delay and
 * starts a pull on each newly found unit, keeping those units in _pulledUnits. _currentTime
 * measures the current phase and is zeroed when recovery ends and on reset, so ActiveTimeSeconds
 * counts from activation. Delay is shared with DefenceBuilding, so re-randomizing it here also
 * changes how often the inherited check runs.
 */
using System.Collections.Generic;
using System.Linq;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using UnityEngine;

namespace Combat
{
    public class BlackHoleBuilding : DefenceBuilding
    {
        private readonly IBlackHoleBuildingView _blackHoleBuildingView;
        /// <summary>
        /// Units in range from the last scan; during a scan DetectUnits narrows it to units not yet
        /// pulled.
        /// </summary>
        private Unit[] _detectedUnits = new Unit[0];
        private readonly List<Unit> _pulledUnits = new List<Unit>();
        private FInt _timeSinceBlackHoleUpdate = new FInt(0);
        private FInt _currentTime;
        private bool _isActive;

        public Color BlackHolePullColor;

        public BlackHoleBuilding(IBuildingView view, BuildingModel buildingModel, Health health,
            ArmyActionsManager armyActionsManager, Shield shield, BuildingShoot buildingShoot, IRandomGenerator random) :
            base(view, buildingModel, health, armyActionsManager, buildingShoot, shield, random)
        {
            // The view must implement IBlackHoleBuildingView, otherwise this cast throws
            // InvalidCastException.
            _blackHoleBuildingView = (IBlackHoleBuildingView) view;
            _blackHoleBuildingView.InitializeBlackHole();
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);
            OnBlackHoleUpdate(deltaTime);
        }

        private void OnBlackHoleUpdate(FInt deltaTime)
        {
            // A deactivated building ends any pull in progress and does no phase timing at all.
            if (DefenceDeactivation != null)
            {
                TryReset();
                return;
            }

            // Time accrues before the branch, so recovery time also counts while no unit is in
            // range; units arriving after a long quiet spell can switch the hole to active on the
            // first tick they are seen.
            _currentTime += deltaTime;
            if (_detectedUnits.Length > 0)
            {
                if (_isActive)
                {
                    UpdateActiveState(deltaTime);
                }
                else
                {
                    UpdateInactiveState();
                }
            }
            else
            {
                // Once the area is empty and nothing is being pulled the cycle ends; units already
                // pulled keep the active phase running until its time runs out.
                if (_pulledUnits.Count == 0)
                {
                    TryReset();
                    return;
                }

                UpdateActiveState(deltaTime);
            }
        }

        private void TryReset()
        {
            // Only an active hole has anything to undo, so an inactive one keeps its accrued
            // recovery time.
            if (_isActive)
            {
                foreach (var unit in _pulledUnits)
                {
                    unit.StopBlackHolePull();
                }

                _isActive = false;
                _currentTime = new FInt(0);
                _timeSinceBlackHoleUpdate = new FInt(0);
                _pulledUnits.Clear();
                _blackHoleBuildingView.Reset();
            }
        }

        private void UpdateActiveState(FInt deltaTime)
        {
            _blackHoleBuildingView.SetActive();

            _timeSinceBlackHoleUpdate += deltaTime;

            if (_timeSinceBlackHoleUpdate >= Delay)
            {
                DetectUnits();
                CheckIfNeedsReset();

                _timeSinceBlackHoleUpdate = new FInt(0);
                Delay = RandomizeDelay(CombatSettings.CheckUnitTargetsDelay);
            }
        }

        private void DetectUnits()
        {
            _detectedUnits = ArmyActionsManager.GetUnitsInRange(BuildingModel.CenterPosition, BuildingModel.Range);
            _detectedUnits = _detectedUnits.Where(u => !_pulledUnits.Contains(u)).ToArray();
            foreach (Unit unit in _detectedUnits)
            {
                // The pull lasts for the time left in the active phase, e.g. ActiveTimeSeconds 5
                // and _currentTime 3.2 give a pull of 1.8.
                unit.StartBlackHolePull(BuildingModel.BuildingCommon.Id, BuildingModel.CenterPosition,
                    BuildingModel.PullSpeed, BuildingModel.ActiveTimeSeconds - _currentTime, BuildingModel.MinPullDistance,
                    BuildingModel.Damage);
                _pulledUnits.Add(unit);
            }
        }

        private void CheckIfNeedsReset()
        {
            // Checked only on a scan tick, so the active phase can run past ActiveTimeSeconds by
            // up to one Delay.
            if (_currentTime >= BuildingModel.ActiveTimeSeconds)
            {
                TryReset();
            }
        }

        private void UpdateInactiveState()
        {
            _blackHoleBuildingView.SetRecovery();

            // The clock restarts at zero here so that the active phase is measured from
            // activation.
            if (_currentTime >= BuildingModel.RecoveryTimeSeconds)
            {
                _currentTime = new FInt(0);
                _isActive = true;
            }
        }

        public override void CheckAndStartShootingTarget()
        {
            // Replaces targeting: it only refreshes the list of units in range, which
            // OnBlackHoleUpdate uses to choose its phase.
            _detectedUnits = ArmyActionsManager.GetUnitsInRange(BuildingModel.CenterPosition, BuildingModel.Range);
        }
    }
}
