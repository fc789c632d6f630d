using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

namespace Common.Logic
{
    /// <summary>
    /// Drone logic takes in the drone build processes and updates them for proper drone count.
    /// </summary>
    public class DroneLogic
    {
        private readonly IDroneBuildProcess[] _droneBuildProcesses;
        private readonly IBuildingData[] _droneBuildings;
        private readonly Func<DateTime> _getCurrentTime;
        private readonly List<IDroneBuildProcess> _droneBuildProcessesToUpdate = new List<IDroneBuildProcess>();

        public DroneLogic(IDroneBuildProcess[] buildProcesses, IBuildingData[] buildings, Func<DateTime> getCurrentTime)
        {
            _droneBuildProcesses = buildProcesses;
            // Only drone buildings are kept; a build process whose building is not among
            // them makes First throw.
            _droneBuildings = buildings.Where(b => b.Type == (int) BuildingType.Drone).ToArray();
            _getCurrentTime = getCurrentTime;

            UpdateDroneBuildProcessesByAdding();
        }

        /// <summary>
        /// Returns every build process rather than the tracked changed list.
        /// </summary>
        public IDroneBuildProcess[] DroneBuildProcessesToUpdate => _droneBuildProcesses.ToArray();

        /// <summary>
        /// Returns true if the reduce was successful. Reduce is only performer in certain condition.
        /// </summary>
        public bool TryReduceDroneCount(DroneType type)
        {
            var droneBuildingId = FindDroneBuildProcessForReducingDroneCount(type);
            if (droneBuildingId != null)
            {
                // success, update the data accordingly
                var buildProcess =
                    _droneBuildProcesses.First(b => b.BuildingId == droneBuildingId.Value && b.Type == (int) type);
                UpdateBuildProcessByReducing(buildProcess, type);

                if (!_droneBuildProcessesToUpdate.Contains(buildProcess))
                {
                    _droneBuildProcessesToUpdate.Add(buildProcess);
                }
                return true;
            }
            return false;
        }

        public int GetDroneCount(DroneType droneType)
        {
            UpdateDroneBuildProcessesByAdding();

            // Build processes are topped up first, so the count includes drones finished up to
            // now.
            return _droneBuildProcesses.Where(d => d.Type == (int) droneType).Sum(d => d.Count);
        }

        /// <summary>
        /// Method reduces the count by searching a building which has highest count of that drone. If there
        /// are multiple stations with same count... the one with smallest hash code is used. Hash codes are based on building id.
        /// </summary>
        private Guid? FindDroneBuildProcessForReducingDroneCount(DroneType droneType)
        {
            var withDrone = _droneBuildProcesses.Where(b => b.Type == (int) droneType).ToArray();
            var nonZeroDroneCounts = withDrone.Where(b => b.Count > 0).ToArray();
            int max;
            // Max throws on an empty sequence, which here means no building has this drone type.
            try
            {
                max = nonZeroDroneCounts.Max(b => b.Count);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            var sameAsMax = nonZeroDroneCounts.Where(b => b.Count == max).ToArray();
            // Ties are broken by Guid hash code, which is the same on every run for the same id.
            var minHash = sameAsMax.Min(b => b.BuildingId.GetHashCode());
            var withMinHash = sameAsMax.First(b => b.BuildingId.GetHashCode() == minHash);
            return withMinHash.BuildingId;
        }

        /// <summary>
        /// If the drone station is full and reduce was called, the new timer is set on the station.
        /// </summary>
        private void UpdateBuildProcessByReducing(IDroneBuildProcess droneBuildProcess, DroneType droneType)
        {
            var constant = Conf.Instance.GetDroneConstant(droneType);
            var buildingData = _droneBuildings.First(b => b.Id == droneBuildProcess.BuildingId);
            // the building is full, so new timer needs to be started as the getTime indicates the last time the building
            // was full
            if (droneBuildProcess.Count == constant.MaxCount[(int)buildingData.Level])
            {
                droneBuildProcess.BuildStarted = _getCurrentTime.Invoke();
            }
            droneBuildProcess.Count--;
        }

        private void UpdateDroneBuildProcessesByAdding()
        {
            for (var i = 0; i < _droneBuildProcesses.Length; i++)
            {
                var droneBuildProcess = _droneBuildProcesses[i];
                var constant = Conf.Instance.GetDroneConstant((DroneType)droneBuildProcess.Type);
                var buildingData = _droneBuildings.First(b => b.Id == droneBuildProcess.BuildingId);
                if (droneBuildProcess.Count < constant.MaxCount[(int)buildingData.Level])
                {
                    // the building is not full, drones might start to build
                    var buildTime = (_getCurrentTime.Invoke() - droneBuildProcess.BuildStarted).TotalSeconds;
                    // Only whole drones count; the leftover seconds stay as progress.
                    var droneCount = Convert.ToInt32(Math.Floor(buildTime / constant.BuildTimeSeconds));

                    var maxCount = constant.MaxCount[(int)buildingData.Level];
                    if (droneCount + droneBuildProcess.Count >= maxCount)
                    {
                        // full, no need to start timer
                        droneBuildProcess.Count = maxCount;
                        if (!_droneBuildProcessesToUpdate.Contains(droneBuildProcess))
                        {
                            _droneBuildProcessesToUpdate.Add(droneBuildProcess);
                        }
                    }
                    else if (droneCount > 0)
                    {
                        droneBuildProcess.Count += droneCount;
                        var buildTimeDedacted = droneCount * constant.BuildTimeSeconds;
                        // The start time moves forward only by the time of the drones built, so
                        // partial progress carries over. For example, 250 seconds at 100 per drone
                        // gives 2 drones, with 50 seconds kept.
                        droneBuildProcess.BuildStarted = droneBuildProcess.BuildStarted.AddSeconds(buildTimeDedacted);
                        if (!_droneBuildProcessesToUpdate.Contains(droneBuildProcess))
                        {
                            _droneBuildProcessesToUpdate.Add(droneBuildProcess);
                        }
                    }

                }
            }
        }
    }
}
