/*
 * Waypoint view whose every method is empty, so combat code can call the view interface while
 * nothing is created or removed on screen. It is a plain class, not a component.
 */
using System;
using Combat;
using Common.MathUtils.FixedPointMath;
using LpClient.Combat.Waypoint;
using UnityEngine;


namespace LpClient.Combat.Waypoint
{
    public class ReplayWaypointManagerComponent : IWaypointManagerView
    {
        #region Methods

        public void Initialize()
        {
        }

        public void InstantiateTarget(BuildingTargetContainer targetContainer)
        {
        }

        public void InstantiateWaypoint(FVector targetPosition, bool success, WaypointTargetContainer targetContainer)
        {
        }

        public void RemoveTarget(System.Guid buildingId)
        {
        }

        public void DisableWaypoint(WaypointTargetContainer targetContainer)
        {
        }

        public void RemoveAllWaypointsAndTargets()
        {
        }

        public void RemoveWaypoint(Guid waypointId)
        {
        }

        #endregion
    }
}
