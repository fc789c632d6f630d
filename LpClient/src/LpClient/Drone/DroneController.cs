/*
 * Keeps the player's drone build processes and answers drone count and spend queries through a
 * DroneLogic built from them. The logic is created lazily on first use from the stored processes,
 * the own drone buildings and the server clock. It is discarded whenever the processes are
 * replaced, so the next query rebuilds it. During the tutorial a fixed set of drones is supplied
 * instead of server data.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Logic;
using Combat.Network.Requests.DailyTasks;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;

namespace LpClient.Drone
{
    /// <summary>
    /// Handles drone creation
    /// </summary>
	public class DroneController : Singleton<DroneController>
	{
        DroneBuildProcessCommon[] _droneBuildProcesses;
        private DroneLogic _droneLogic;

        private DroneLogic DroneLogic
        {
            // Built once and reused until Initialize or InitializeTutorialDrone clears it; the
            // clock delegate reads ServerTime on every call rather than capturing one moment.
            get { return _droneLogic ?? (_droneLogic = new DroneLogic(_droneBuildProcesses, ClientCache.OwnBuildingManager.GetDroneBuildings(), () => ServerTime.UtcNow)); }
        }

        public void Initialize(DroneBuildProcessCommon[] commons)
        {
            _droneBuildProcesses = commons;
            // Dropped so the next access builds logic from the new processes.
            _droneLogic = null;
        }

        public void InitializeTutorialDrone()
        {
            var buildings = ClientCache.OwnBuildingManager.GetDroneBuildings();
            var building = buildings.FirstOrDefault();
            // With no drone building nothing changes, and any earlier processes stay in place.
            if (building != null)
            {
                // don't have drones yet during tutorial? give 30
                _droneBuildProcesses = new[]
                {
                    new DroneBuildProcessCommon
                    {
                        // Two processes on the first drone building, 30 scouts and 30 normal
                        // drones, both started at the current server time.
                        BuildingId = building.Id,
                        Type = (byte)DroneType.Scout,
                        Count = 30,
                        BuildStarted = ServerTime.UtcNow
                    }
                    , new DroneBuildProcessCommon
                    {
                        BuildingId = building.Id,
                        Type = (byte)DroneType.Normal,
                        Count = 30,
                        BuildStarted = ServerTime.UtcNow
                    }
                };
                _droneLogic = null;
            }
        }

        public int GetCount(DroneType type)
        {
            return DroneLogic.GetDroneCount(type);
        }

        /// <summary>
        /// Determines of a drone of a given type can be expended
        /// </summary>
        public bool TryExpend(DroneType type)
        {
            var success = DroneLogic.TryReduceDroneCount(type);
            // Each attempt is logged with the current game state, the drone type and the outcome,
            // for example "drone:" + state + ":Scout:success".
            var state = GameState.GameStateManager.Instance.CurrentState();
            if (success)
                MetricsWrapper.LogMetrics("drone:" + state + ":" + type + ":success");
            else
                MetricsWrapper.LogMetrics("drone:" + state + ":" + type + ":fail");
            return success;
        }
    }
}
