/*
 * Query helpers over the map object repository. They find alliance areas, alliance objects and sun
 * objects by alliance slot number, and event objects by area index.
 */
using System;
using System.Collections.Generic;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Objects.GalaxyObject;

namespace LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension
{
    public interface IMapObjectRepositoryExtension
    {
        Dictionary<byte, GalaxyObject> GetAllianceArea(Guid clusterId, int allianceSlotNumber);
        /// <summary>
        /// Turns an alliance slot number into the byte area index that the base repository's area
        /// lookups use.
        /// </summary>
        byte GetAreaIndexFromAllianceSlotNumber(Guid clusterId, int allianceSlotNumber);
        GalaxyObject GetAllianceObject(Guid clusterId, int allianceSlotNumber);
        GalaxyObject GetEventObject(Guid clusterId, int areaIndex);
        GalaxyObject GetAllianceSunObject(Guid clusterId, int allianceSlotNumber);

        void InitAccess(IMapRepositoryAccess mapRepositoryAccess);
    }
}
