/*
 * Keeps the on-screen markers for combat targets and waypoints, each keyed by a Guid in its own
 * dictionary so later calls can replace, swap or destroy it. Target markers are keyed by building
 * id, spawned over the building and scaled to its size. Waypoints are keyed by the container's
 * target id and spawned at the given position, and DisableWaypoint swaps a live waypoint for an
 * inactive one under the same key. All markers are parented to this object. Initialize only
 * empties the dictionaries and does not destroy markers that already exist.
 */
using System;
using System.Collections.Generic;
using Combat;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace LpClient.Combat.Waypoint
{
    public class WaypointManagerComponent : MonoBehaviour, IWaypointManagerView
    {
        public GameObject Waypoint;
        public GameObject Target;
        public GameObject InactiveWaypoint;

        private readonly Dictionary<Guid, TargetStruct> _targets = new Dictionary<Guid, TargetStruct>();
        private readonly Dictionary<Guid, GameObject> _waypoints = new Dictionary<Guid, GameObject>();

        public void Initialize()
        {
            _targets.Clear();
            _waypoints.Clear();
        }

        public void InstantiateTarget(global::Combat.BuildingTargetContainer targetContainer)
        {
            global::Combat.UnitShootTarget target = targetContainer.UnitShootTarget;
            Guid buildingId = target.BuildingModel.BuildingCommon.Id;

            // Keeps at most one marker per building: a repeated id destroys the old marker before
            // the new one is added.
            if (_targets.ContainsKey(buildingId))
            {
                RemoveTarget(buildingId);
            }

            GameObject targetObject = Instantiate(Target, FPointConversionUtilities.ToVector2(target.Position), Quaternion.identity);
            // The Target prefab must hold a TargetTimer in its hierarchy, because unlike the
            // waypoint timer it is used without a null check.
            TargetTimer timer = targetObject.GetComponentInChildren<TargetTimer>();
            timer.Initialize(targetContainer);

            BuildingModel building = target.BuildingModel;

            targetObject.transform.parent = transform;
            // Z takes the building's x size; for example, a 3 by 2 building gives a scale of (3,
            // 2, 3).
            targetObject.transform.localScale = new Vector3(building.Size.x.ToFloat(), building.Size.y.ToFloat(), building.Size.x.ToFloat());

            _targets.Add(buildingId, new TargetStruct(targetObject, target));

            target.Building.AddBlink();
        }

        public void InstantiateWaypoint(FVector targetPosition, bool success, global::Combat.WaypointTargetContainer targetContainer)
        {
            GameObject waypoint = Instantiate(Waypoint, FPointConversionUtilities.ToVector2(targetPosition), Quaternion.identity);
            waypoint.transform.parent = transform;

            // The fixed-point waypoint radius becomes the circle's scale in StartAnimation.
            float radius = global::Combat.CombatSettings.WaypointRadius.ToFloat();

            waypoint.GetComponent<WaypointCircleAnimator>().StartAnimation(radius, success);
            WaypointTargetTimer timeElapse = waypoint.GetComponentInChildren<WaypointTargetTimer>();

            // Waypoint prefabs without a WaypointTargetTimer are allowed.
            if (timeElapse)
            {
                timeElapse.Initialize(targetContainer);
            }

            // Dictionary.Add throws if the same target id is already present, so a waypoint id
            // must be removed before it is reused.
            _waypoints.Add(targetContainer.TargetId, waypoint);
        }

        public void DisableWaypoint(global::Combat.WaypointTargetContainer targetContainer)
        {
            if (_waypoints.ContainsKey(targetContainer.TargetId))
            {
                // Without an inactive prefab, the active waypoint is left in place and unchanged.
                if (InactiveWaypoint == null)
                {
                    return;
                }
                // Remove current waypoint
                GameObject currentWaypoint = _waypoints[targetContainer.TargetId];

                var pos = currentWaypoint.transform.localPosition;

                Destroy(currentWaypoint);

                // Instantiate inactive waypoint at the same place
                GameObject waypoint = Instantiate(InactiveWaypoint, pos, Quaternion.identity);
                waypoint.transform.parent = transform;

                WaypointTargetTimer timeElapse = waypoint.GetComponentInChildren<WaypointTargetTimer>();

                if (timeElapse)
                {
                    timeElapse.Initialize(targetContainer);
                }

                // The key now points at the inactive waypoint, so RemoveWaypoint and
                // RemoveAllWaypointsAndTargets destroy it instead.
                _waypoints[targetContainer.TargetId] = waypoint;
            }
        }

        /// <summary>
        /// Does nothing for an id that has no marker; RemoveWaypoint behaves the same way for
        /// waypoint ids.
        /// </summary>
        public void RemoveTarget(Guid buildingId)
        {
            if (_targets.ContainsKey(buildingId))
            {
                Destroy(_targets[buildingId].Target);
                _targets.Remove(buildingId);
            }
        }

        public void RemoveWaypoint(Guid waypointId)
        {
            if (_waypoints.ContainsKey(waypointId))
            {
                GameObject waypoint = _waypoints[waypointId];

                Destroy(waypoint);

                _waypoints.Remove(waypointId);
            }
        }

        public void RemoveAllWaypointsAndTargets()
        {

            // wypoints
            foreach (Guid key in _waypoints.Keys)
            {
                Destroy(_waypoints[key]);
            }
            // Clearing only after the loop avoids changing the dictionary while its keys are being
            // enumerated.
            _waypoints.Clear();

            // targets
            foreach (Guid key in _targets.Keys)
            {
                Destroy(_targets[key].Target);
            }
            _targets.Clear();
        }

        /// <summary>
        /// Pairs a spawned target marker with the shoot target it was created for.
        /// </summary>
        private struct TargetStruct
        {
            public readonly GameObject Target;
            public readonly global::Combat.UnitShootTarget UnitShootTarget;

            public TargetStruct(GameObject target, global::Combat.UnitShootTarget unitShootTarget)
            {
                Target = target;
                UnitShootTarget = unitShootTarget;
            }
        }
    }
}
