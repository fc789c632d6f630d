/*
 * Stores galaxy objects in a three-level lookup: cluster Guid, then area byte, then slot byte.
 * Objects can be fetched at each level, whole clusters added, and entries removed by slot, by
 * area, by cluster or all at once.
 */
using System;
using System.Collections.Generic;
using LpClient.GalaxyMap.Objects.GalaxyObject;

namespace LpClient.GalaxyMap.Manager.MapSystem.Repository
{
    public interface IMapObjectRepository
    {
        Dictionary<byte, Dictionary<byte, GalaxyObject>> GetCluster(Guid clusterId);
        Dictionary<byte, GalaxyObject> GetArea(Guid clusterId, int areaIndex);
        GalaxyObject GetMapObject(Guid clusterId, int areaIndex, int slotIndex);
        /// <summary>
        /// This overload finds an object in an area by its target id instead of its slot index.
        /// </summary>
        GalaxyObject GetMapObject(Guid clusterId, int areaIndex, Guid targetId);

        /// <summary>
        /// Clusters are added whole, already nested by area and slot.
        /// </summary>
        void AddCluster(Guid clusterId, Dictionary<byte, Dictionary<byte, GalaxyObject>> clusterDictionary);

        void RemoveObject(Guid clusterId, int areaIndex, int slotIndex);
        void RemoveArea(Guid clusterId, int areaIndex);
        void RemoveCluster(Guid clusterId);

        void PurgeRepository();

        /// <summary>
        /// Returns the full nested map, keyed by cluster Guid at the top level.
        /// </summary>
        Dictionary<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>> GetAllClusters();

        void InitAccess();
    }
}
