/*
 * Tracks up to three combat markers, waypoints and building targets, and keeps the view and army
 * control in step with them. Events from army control, the building manager and the retreat
 * manager add, disable or drop entries, and OnUpdate ages each entry and drops it once it passes
 * its time limit. The newest entry sits at index 0, and the oldest is evicted first. Single
 * removals go through RemoveTarget, which takes the entry out of the list before the per-type
 * cleanup checks whether another entry still points at the same building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat;
using Common.MathUtils;
using FixedPointMath = Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

namespace Combat
{
    public class WaypointManager
    {
        private readonly IWaypointManagerView _view;
        private readonly ArmyControl _armyControl;
        private readonly RetreatManager _retreatManager;
        /// <summary>
        /// Newest first; the add handlers cap it at three by evicting the last element before
        /// inserting at index 0.
        /// </summary>
        private readonly List<TargetContainer> _targets = new List<TargetContainer>();

        /// <summary>
        /// All event subscriptions happen here, and view.Initialize runs before any handler can
        /// reach the view.
        /// </summary>
        public WaypointManager(IWaypointManagerView view, ArmyControl armyControl,
            CombatBuildingManager combatBuildingManager, RetreatManager retreatManager)
        {
            _view = view;
            _view.Initialize();

            combatBuildingManager.OnBuildingDestroyed += HandleBuildingDestroyed;

            _armyControl = armyControl;
            _armyControl.OnWaypointSet += HandleWaypointSet;
            _armyControl.OnWaypointDone += HandleWaypointDone;
            _armyControl.OnTargetSet += HandleBuildingTargetSet;

            _retreatManager = retreatManager;
            _retreatManager.OnRetreat += RemoveAllWaypoints;
        }

        private void HandleBuildingDestroyed(BuildingType type, CombatBuilding building)
        {
            var id = building.BuildingModel.BuildingCommon.Id;
            // Only building containers match, so a waypoint with the same Guid is left alone, and
            // only the first match is removed.
            var target = _targets.Where(t => t is BuildingTargetContainer && t.TargetId == id).FirstOrDefault();
            if (target != null) {
                RemoveTarget(target);
            }
        }

        public void OnUpdate(FixedPointMath.FInt deltaTime)
        {
            // Walks backwards because RemoveTarget deletes from _targets during the loop; a
            // forward walk would skip the element after each removal. Containers of neither
            // subtype age but are not removed here.
            for (int i = _targets.Count - 1; i >= 0; i--) {
                var targetContainer = _targets[i];
                targetContainer.TimeActive += deltaTime;
                if (targetContainer is BuildingTargetContainer && targetContainer.TimeActive >= CombatSettings.TargetActiveTimeSeconds) {
                    CombatLog.Debug("Building target expired, removing " + targetContainer.TargetId.ToString());
                    RemoveTarget(targetContainer);
                } else if (targetContainer is WaypointTargetContainer && targetContainer.TimeActive >= CombatSettings.WaypointActiveTimeSeconds) {
                    CombatLog.Debug("Waypoint target expired, removing " + targetContainer.TargetId.ToString());
                    RemoveTarget(targetContainer);
                }
            }
        }

        public void RemoveAllWaypoints()
        {
            // Clears the list in one step and lets the view drop all markers together, without a
            // RemoveTarget call for each entry.
            _targets.Clear();
            _view.RemoveAllWaypointsAndTargets();
        }

        private void HandleWaypointSet(bool success, FixedPointMath.FVector targetPosition, Guid waypointId)
        {
            var type = new WaypointTargetContainer(waypointId);
            // The view gets the marker even on failure, along with the success flag; only
            // successful waypoints are tracked, evicted or expired.
            _view.InstantiateWaypoint(targetPosition, success, type);

            if (success) {
                // Evicts the oldest before inserting: with [C, B, A] and a new D, A is removed
                // from index 2, leaving [D, C, B].
                if (_targets.Count >= 3) {
                    RemoveTarget(_targets[_targets.Count - 1]);
                }
                _targets.Insert(0, type);
            }
        }

        private void HandleWaypointDone(Guid waypointId)
        {
            CombatLog.Debug("Waypoint done " + waypointId.ToString());
            var target = _targets.Where(t => t is WaypointTargetContainer && t.TargetId == waypointId).FirstOrDefault();
            if (target != null) {
                // A finished waypoint is only disabled and stays listed, so it still counts toward
                // the cap until it expires.
                DisableTarget(target);
            }
        }

        private void HandleBuildingTargetSet(UnitShootTarget shootTarget)
        {
            var targetId = shootTarget.BuildingModel.BuildingCommon.Id;

            // Removing an existing entry for the same building first keeps one container per
            // building; that removal also shrinks the list, so the cap check below may then evict
            // nothing.
            var target = _targets.FirstOrDefault(t => t is BuildingTargetContainer && t.TargetId == targetId);
            if (target != null) {
                RemoveTarget(target);
            }

            if (_targets.Count >= 3) {
                RemoveTarget(_targets[_targets.Count - 1]);
            }
            
            var container = new BuildingTargetContainer(targetId, shootTarget);
            _targets.Insert(0, container);

            _view.InstantiateTarget(container);
        }

        private void DisableTarget(TargetContainer targetContainer)
        {
            targetContainer.IsActive = false;

            if (targetContainer is BuildingTargetContainer) {
                DisableBuilding(((BuildingTargetContainer)targetContainer).UnitShootTarget);
            } else if (targetContainer is WaypointTargetContainer) {
                DisableWaypoint((WaypointTargetContainer)targetContainer);
            }
        }

        private void DisableBuilding(UnitShootTarget target)
        {
            // Blinking stops only when no listed building container has this id; army control
            // drops the target regardless.
            if (!_targets.Any(t => t is BuildingTargetContainer && t.TargetId == target.BuildingModel.BuildingCommon.Id)) {
                target.Building.StopBlink();
            }
            _armyControl.RemoveTarget(target);
        }

        private void DisableWaypoint(WaypointTargetContainer target)
        {
            _view.DisableWaypoint(target);
        }

        private void RemoveTarget(TargetContainer targetContainer)
        {
            // Removal must come first: RemoveBuilding checks the remaining list, and a container
            // still in it would make RemoveBuilding skip StopBlink and the view removal.
            _targets.Remove(targetContainer);

            if (targetContainer is BuildingTargetContainer) {
                RemoveBuilding(((BuildingTargetContainer)targetContainer).UnitShootTarget);
            } else if (targetContainer is WaypointTargetContainer) {
                RemoveWaypoint((WaypointTargetContainer)targetContainer);
            }
        }

        private void RemoveBuilding(UnitShootTarget target)
        {
            // The view marker and the blink are cleared only when no other listed entry targets
            // the same building.
            if (!_targets.Any(t => t is BuildingTargetContainer && t.TargetId == target.BuildingModel.BuildingCommon.Id)) {
                target.Building.StopBlink();
                _view.RemoveTarget(target.BuildingModel.BuildingCommon.Id);
            }
            _armyControl.RemoveTarget(target);
        }

        private void RemoveWaypoint(WaypointTargetContainer target)
        {
            _view.RemoveWaypoint(target.TargetId);
        }

    }

    /// <summary>
    /// Waypoint container that adds nothing beyond handing the waypoint id to the base, where it is
    /// matched as TargetId.
    /// </summary>
    public class WaypointTargetContainer : TargetContainer 
    {
        public WaypointTargetContainer(Guid waypointId) : base(waypointId)
        {
        }
    }
    
}
