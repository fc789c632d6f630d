/*
 * Turns player commands into calls on every deployed squad's SquadControl and reports results
 * through events. SetWaypoint tags each command with a new Guid and records in _squadsOnWaypoint
 * which squads accepted it, raising OnWaypointDone once all of them report reaching it. Targets
 * set here are also added to the shared ArmyData target list. Retreat raises OnUnitsRetreated when
 * every squad manager reports RetreatReady. Events start with empty handlers, so Invoke never
 * meets a null delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Army;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ArmyControl
    {
        public event ArmyControlEvent OnBuildingTapped = () => { };
        public event WaypointEvent OnWaypointSet = (a, b, c) => { };
        public event WaypointEvent2 OnWaypointDone = (a) => { };
        public event TargetEvent OnTargetSet = (a) => { };
        public event ArmyControlEvent OnUnitsRetreated = () => { };
        public delegate void ArmyControlEvent();
        public delegate void TargetEvent(UnitShootTarget target);
        public delegate void WaypointEvent(bool success, FVector position, Guid waypointId);
        public delegate void WaypointEvent2(Guid waypointId);

        private readonly ArmySpawner _armySpawner;
        private readonly ArmyData _armyData;

        /// <summary>
        /// Maps a waypoint id to the ids of squads that accepted it and have not yet reached it;
        /// the entry stays in place, empty, after OnWaypointDone.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> _squadsOnWaypoint = new Dictionary<Guid, List<Guid>>();

        public ArmyControl(ArmySpawner armySpawner, ArmyData armyData)
        {
            _armySpawner = armySpawner;
            _armyData = armyData;
        }

        public CommandType CheckIfWaypointSuccess(FVector targetPosition)
        {
            var troops = _armyData.Deployed.Select(sm => sm.SquadControl);

            // Success if at least one squad has the position in range; with no deployed squads Any
            // is false, giving NotInRange.
            return troops.Any(s => s.CheckIfOnWaypointRange(targetPosition)) ? CommandType.Success : CommandType.NotInRange;
        }

        public bool SetWaypoint(FVector targetPosition)
        {
            Guid waypointId = Guid.NewGuid();
            var troops = _armyData.Deployed.Select(sm => sm.SquadControl);

            bool found = false;
            foreach (var unitControl in troops)
            {
                var res = unitControl.TrySetWaypoint(targetPosition, waypointId);

                if (res)
                {
                    found = true;
                    UpdateSquadsOnWaypoint(waypointId, unitControl);
                }
            }

            // Raised even when no squad accepted the waypoint, with success false.
            OnWaypointSet.Invoke(found, targetPosition, waypointId);

            return found;
        }

        private void UpdateSquadsOnWaypoint(Guid waypointId, SquadControl squadControl)
        {
            if (!_squadsOnWaypoint.ContainsKey(waypointId))
            {
                _squadsOnWaypoint.Add(waypointId, new List<Guid>());
            }

            _squadsOnWaypoint[waypointId].Add(squadControl.SquadId);
            // Adds one handler for each accepted waypoint; a handler acts only if the squad id is
            // still listed for its own waypoint, so reaching one waypoint leaves other waypoints'
            // lists untouched.
            squadControl.OnWaypointReached += squadId =>
            {
                if (_squadsOnWaypoint[waypointId].Contains(squadId))
                {
                    _squadsOnWaypoint[waypointId].Remove(squadId);
                    if (_squadsOnWaypoint[waypointId].Count == 0)
                    {
                        OnWaypointDone.Invoke(waypointId);
                    }
                }
            };
        }

        public void SetTarget(UnitShootTarget target)
        {
            var controlUnit = _armyData.Deployed.Select(sm => sm.SquadControl);
            foreach (var squadControl in controlUnit)
            {
                squadControl.SetManualTarget(target);
            }
            // Added without a duplicate check, after every squad has been given the target.
            _armyData.Targets.Add(target);

            OnTargetSet.Invoke(target);
            OnBuildingTapped.Invoke();
        }

        public void RemoveTarget(UnitShootTarget target)
        {
            if (_armyData.Targets.Contains(target))
            {
                _armyData.Targets.Remove(target);
            }
            var controlUnit = _armyData.Deployed.Select(sm => sm.SquadControl);
            foreach (var unitControl in controlUnit)
            {
                unitControl.RemoveTarget(target);
            }
        }

        public void StopSquads()
        {
            var squads = _armyData.Deployed.Select(s => s.SquadControl);

            foreach (var squad in squads)
            {
                squad.StopUnits();
            }
        }

        public void Retreat()
        {
            var deployed = _armyData.Deployed;
            foreach (var squadManager in deployed)
            {
                squadManager.OnRetreated += CheckIfRetreatReady;
                squadManager.Retreat();
            }

            // Checked once directly after all squads were told to retreat, so the event also fires
            // when no squads are deployed (All is true on an empty list) or all were already
            // ready.
            CheckIfRetreatReady();

            _armySpawner.DisableSquadButtons();
        }

        private void CheckIfRetreatReady()
        {
            if (_armyData.Deployed.All(s => s.RetreatReady))
            {
                OnUnitsRetreated.Invoke();
            }
        }
    }
}
