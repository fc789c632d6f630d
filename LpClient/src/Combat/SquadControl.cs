/*
 * Keeps a squad's orders in step: a waypoint, a manual target and an automatic building target,
 * each pushed to every unit and to the view. Orders given after OnDeployStarted but before the
 * squad is deployed are parked in _waitingWaypoint or _waitingTarget and replayed by OnDeployed.
 * While a waypoint is active, _waypointId is set and _unitsPassedWaypoint collects the distinct
 * units that reached it. When all have, or the waypoint is cancelled or replaced,
 * OnWaypointReached fires and the squad picks a target itself unless a unit is already shooting.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Linq;
using Common.Logic;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// Handles sending squad to new waypoint and keep it together   
    /// </summary>
    public class SquadControl
    {
        /// <summary>
        /// Raised with the squad id whenever the current waypoint ends, whether reached, replaced
        /// or cancelled; the empty default handler lets it be invoked with no subscribers.
        /// </summary>
        public event Action<Guid> OnWaypointReached = a => { return; };

        /// <summary>
        /// Building chosen by FindAndSetNewTarget when no entry in the army's Targets is available;
        /// cleared by any waypoint or manual order.
        /// </summary>
        private UnitShootTarget _currentAutomaticTarget;

        private UnitShootTarget _currentManualTarget;
        /// <summary>
        /// Set while a waypoint order is active; null means units are free to pick targets.
        /// </summary>
        private Guid? _waypointId;
        /// <summary>
        /// Ids of units that reached the current waypoint, each at most once.
        /// </summary>
        private readonly List<Guid> _unitsPassedWaypoint;

        private readonly CombatBuildingManager _combatBuildingManager;
        
        private readonly Army.ArmyData _armyData;
        private readonly SquadData _squadData;
        private readonly ISquadView _view;

        /// <summary>
        /// _isDeployed is set only by OnDeployed and gates DestroyTarget; the shared
        /// SquadData.IsDeployed flag is the one checked when orders arrive.
        /// </summary>
        private bool _isDeployed;
        private bool _isWaitingDeployment;

        /// <summary>
        /// At most one of these holds a pending order, since setting either one clears the other.
        /// </summary>
        private FVector? _waitingWaypoint;
        private UnitShootTarget _waitingTarget;

        public SquadControl(ISquadView view, SquadData squadData, CombatBuildingManager combatBuildingManager, Army.ArmyData armyData)
        {
            _squadData = squadData;
            _combatBuildingManager = combatBuildingManager;
            _armyData = armyData;
            _view = view;
            _unitsPassedWaypoint = new List<Guid>();
        }

        public Guid SquadId
        {
            get
            {
                return _squadData.SquadId;
            }
        }

        public FVector? CurrentWaypointDestination { get; private set; }

        public void OnDeployStarted()
        {
            _isWaitingDeployment = true;
        }

        /// <summary>
        /// Ends the waiting phase and tells each unit's mover. A parked waypoint wins over a parked
        /// target, and with neither the squad looks for a target itself.
        /// </summary>
        public void OnDeployed()
        {
            _isDeployed = true;
            _isWaitingDeployment = false;
            // unitMoves is a deferred LINQ query, so it is re-evaluated on each loop below.
            var unitMoves = _squadData.Units.Select(u => u.UnitMove);
            foreach (var unitMove in unitMoves)
            {
                unitMove.OnDeployed();
            }
            if (_waitingWaypoint != null)
            {
                SetCommonWaypoint(_waitingWaypoint.Value);
                foreach (var unitMove in unitMoves)
                {
                    unitMove.OnWaypointAfterDeploy();
                }
                return;
            }
            if (_waitingTarget != null)
            {
                _currentManualTarget = _waitingTarget;
                SetCommonTarget(_currentManualTarget);
                _view.SetTargetType(TargetType.ManualTarget);
                return;
            }
            HandleWaypointReached();
        }

        /// <summary>
        /// Accepted only when at least one unit is within WaypointRadius of the point; otherwise
        /// returns false and nothing changes. An earlier waypoint is reported as finished first.
        /// Before deployment the point is only parked, to be sent by OnDeployed.
        /// </summary>
        public bool TrySetWaypoint(FVector targetPosition, Guid waypointId)
        {
            if (CheckIfOnWaypointRange(targetPosition))
            {
                if (_waypointId != null)
                {
                    OnWaypointReached(_squadData.SquadId);
                }
                if (!_squadData.IsDeployed)
                {
                    _waypointId = waypointId;
                    CurrentWaypointDestination = targetPosition;
                    _waitingWaypoint = targetPosition;
                    _waitingTarget = null;
                    return true;
                }
                _unitsPassedWaypoint.Clear();
                SetCommonWaypoint(targetPosition);
                _waypointId = waypointId;
                CurrentWaypointDestination = targetPosition;
                return true;
            }
            return false;
        }

        private void SetCommonWaypoint(FVector targetPosition)
        {
            _currentAutomaticTarget = null;
            _currentManualTarget = null;
            foreach (Unit unit in _squadData.Units)
            {
                unit.SetNewWaypoint(targetPosition);
            }
            _view.SetTargetType(TargetType.Waypoint);
        }

        /// <summary>
        /// Before deployment the target is parked only once deployment has started, and it cancels
        /// any pending waypoint. After deployment it cancels an active waypoint and replaces the
        /// current manual target only if none exists or the new one is closer to the squad centre.
        /// </summary>
        public void SetManualTarget(UnitShootTarget target)
        {
            _currentAutomaticTarget = null;
            if (!_squadData.IsDeployed)
            {
                if (!_isWaitingDeployment)
                {
                    return;
                }
                if (_waypointId != null)
                {
                    _waypointId = null;
                    CurrentWaypointDestination = null;
                    OnWaypointReached(_squadData.SquadId);
                }
                _waitingTarget = target;
                _waitingWaypoint = null;
                return;   
            }
            //Set manual target only when can't shoot anything else
            if (_currentManualTarget != null && AnyUnitShootingEnemies())
            {
                return;
            }
            if (_waypointId != null)
            {
                _waypointId = null;
                CurrentWaypointDestination = null;
                OnWaypointReached(_squadData.SquadId);
            }
            if (_currentManualTarget == null || CheckIfTargetCloserThanExistingManualTarget(target))
            {
                _currentManualTarget = target;
                SetCommonTarget(_currentManualTarget);
                _view.SetTargetType(TargetType.ManualTarget);
            }
        }

        /// <summary>
        /// Only the current manual target matters. Another entry in the army's Targets with the
        /// same building id takes its place without retargeting the units. Failing that, the target
        /// is dropped, and a new one is searched for unless a unit is still shooting.
        /// </summary>
        public void RemoveTarget(UnitShootTarget targetToRemove)
        {
            if (_currentManualTarget == targetToRemove)
            {
                UnitShootTarget newTarget =
                    _armyData.Targets.FirstOrDefault(
                        t => t.BuildingModel.BuildingCommon.Id == targetToRemove.BuildingModel.BuildingCommon.Id);
                if (newTarget != null)
                {
                    _currentManualTarget = newTarget;
                    return;
                }

                _currentManualTarget = null;
                if (!AnyUnitShootingEnemies())
                {
                    FindAndSetNewTarget(null);
                }
            }
        }

        /// <summary>
        /// Ignored before OnDeployed and for main buildings. Units are told first, then any target
        /// on this building is cleared. A replacement that excludes this building is sought only
        /// when no target and no waypoint remain.
        /// </summary>
        public void DestroyTarget(CombatBuilding target)
        {
            if (!_isDeployed)
            {
                return;
            }
            if (!MainBuildingResolver.SolveIfMain(target.BuildingModel.Type))
            {
                var units = _squadData.Units;
                foreach (Unit unit in units)
                {
                    unit.OnTargetBuildingDestroyed(target);
                }
                if (_currentManualTarget != null && _currentManualTarget.Building == target)
                {
                    _currentManualTarget = null;
                }
                if (_currentAutomaticTarget != null && _currentAutomaticTarget.Building == target)
                {
                    _currentAutomaticTarget = null;
                }
                if (_currentManualTarget == null && _currentAutomaticTarget == null && _waypointId == null)
                {
                    FindAndSetNewTarget(target);
                }
            }
        }

        /// <summary>
        /// Duplicate reports, and reports with no active waypoint, are ignored. With three units
        /// the third distinct id completes the waypoint; units removed from the squad lower the
        /// count needed.
        /// </summary>
        public void HandleUnitReachedWaypoint(Guid unitId)
        {
            if (_unitsPassedWaypoint.Contains(unitId) || _waypointId == null)
            {
                return;
            }
            _unitsPassedWaypoint.Add(unitId);
            if (_unitsPassedWaypoint.Count >= _squadData.Units.Count)
            {
                HandleWaypointReached();
            }
        }

        /// <summary>
        /// Also called when nothing was pending, so OnWaypointReached can fire with no waypoint
        /// active.
        /// </summary>
        public void HandleWaypointReached()
        {
            _waypointId = null;
            CurrentWaypointDestination = null;
            OnWaypointReached(_squadData.SquadId);
            _unitsPassedWaypoint.Clear();
            // A squad with no units, or with a unit already shooting, skips the search.
            if (_squadData.Units.Any() && !AnyUnitShootingEnemies())
            {
                FindAndSetNewTarget(null);
            }
        }

        /// <summary>
        /// Enemy targets in Targets come first and are set as manual. A building is used as the
        /// automatic target only when none exist. Closeness is measured from the squad centre
        /// against the running best.
        /// </summary>
        public void FindAndSetNewTarget(CombatBuilding buildingToExclude)
        {
            UnitShootTarget closestUnit = null;
            FVector centerPosition = GetCenterPosition();
            foreach (var target in _armyData.Targets)
            {
                // The destroyed building is matched by reference so it cannot be picked again.
                if (buildingToExclude != null && target.Building == buildingToExclude)
                {
                    continue;
                }
                // The first eligible target seeds the search; the strict comparison below keeps
                // the earlier one on equal distance.
                if (closestUnit == null)
                {
                    closestUnit = target;
                    continue;
                }
                if (FVector.Distance(centerPosition, target.Position) < FVector.Distance(centerPosition, closestUnit.Position))
                {
                    closestUnit = target;
                }
            }
            if (closestUnit != null)
            {
                _currentManualTarget = closestUnit;
                SetCommonTarget(_currentManualTarget);
                _view.SetTargetType(TargetType.ManualTarget);
            }
            else
            {
                UnitShootTarget closestBuilding = FindClosestBuilding();
                if (closestBuilding != null)
                {
                    _currentAutomaticTarget = closestBuilding;
                    SetCommonTarget(_currentAutomaticTarget);
                    _view.SetTargetType(TargetType.AutomaticTarget);
                }
                else
                {
                    // No target is set in this case; both target fields keep their previous
                    // values.
                    CombatLog.Error("Could not find closest building");
                }
            }
        }

        /// <summary>
        /// An empty squad never counts as in range; the radius check is inclusive.
        /// </summary>
        public bool CheckIfOnWaypointRange(FVector targetPosition)
        {
            FInt radius = CombatSettings.WaypointRadius;
            var units = _squadData.Units;
            return units.Any(unit => FVector.Distance(unit.UnitData.Position, targetPosition) <= radius);
        }

        public void StopUnits()
        {
            foreach (var unit in _squadData.Units)
            {
                unit.StopUnit();
            }
        }

        private void SetCommonTarget(UnitShootTarget target)
        {
            foreach (var unit in _squadData.Units)
            {
                unit.SetTarget(target);
            }
        }

        /// <summary>
        /// Distances are measured from the squad centre; on a tie the existing target stays.
        /// </summary>
        private bool CheckIfTargetCloserThanExistingManualTarget(UnitShootTarget target)
        {
            if (_currentManualTarget == null)
            {
                return true;
            }
            FVector centerPosition = GetCenterPosition();
            FInt distanceToExistingTarget = FVector.Distance(centerPosition, _currentManualTarget.Position);
            FInt distanceToTarget = FVector.Distance(centerPosition, target.Position);
            return distanceToTarget < distanceToExistingTarget;
        }

        /// <summary>
        /// Mean of unit positions, so units at (0,0) and (2,4) give (1,2). An empty squad falls
        /// back to the squad's own Position, which avoids dividing by zero.
        /// </summary>
        private FVector GetCenterPosition()
        {
            List<Unit> units = _squadData.Units;
            FVector unitsVector = FVector.zero;
            foreach (var unit in units)
            {
                unitsVector += unit.UnitData.Position;
            }
            if (units.Count == 0)
            {
                return _squadData.Position;
            }
            return unitsVector / new FInt(units.Count);
        }

        private UnitShootTarget FindClosestBuilding()
        {
            FVector centerPosition = GetCenterPosition();
            var closestTarget = _combatBuildingManager.GetClosestTarget(centerPosition, null);
            return closestTarget;
        }

        /// <summary>
        /// Transport units are left out, so a squad whose only shooter is a transport counts as not
        /// shooting.
        /// </summary>
        private bool AnyUnitShootingEnemies()
        {
            return _squadData.Units.Any(u => u.UnitModel.UnitType != CommonData.TypeEnums.UnitType.Transport &&
                                             u.UnitShoot.IsShooting);
        }
    }
}
