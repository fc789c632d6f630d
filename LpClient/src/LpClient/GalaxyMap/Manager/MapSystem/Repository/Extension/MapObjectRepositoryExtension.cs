/*
 * Provides alliance-area and event-object lookups on top of the object repository and the cluster
 * cache. Both are reached through the repository access that InitAccess must set first. Alliance
 * lookups index the area's slot dictionary directly, so a slot missing from the area raises
 * KeyNotFoundException instead of returning null. GetEventObject, in contrast, returns null when
 * slot 0 is empty or the area is not an event area.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension
{
    public class MapObjectRepositoryExtension : IMapObjectRepositoryExtension
    {
        private IMapRepositoryAccess _mapRepositoryAccess;
        public MapObjectRepositoryExtension()
        {
        }

        #region Init

        public void InitAccess(IMapRepositoryAccess mapRepositoryAccess)
        {
            _mapRepositoryAccess = mapRepositoryAccess;
        }

        #endregion

        /// <summary>
        /// Get all children of alliance area
        /// </summary>
        /// <returns></returns>
        public Dictionary<byte, GalaxyObject> GetAllianceArea(Guid clusterId, int areaId)
        {
            return _mapRepositoryAccess.ObjectRepository.GetArea(clusterId, areaId);
        }

        /// <summary>
        /// Get alliance area number
        /// </summary>
        /// <param name="clusterId"></param>
        /// <param name="allianceSlotNumber"></param>
        /// <returns></returns>
        public byte GetAreaIndexFromAllianceSlotNumber(Guid clusterId, int allianceSlotNumber)
        {
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
            // The cluster cache keeps a list of area indices for alliance slots, and
            // allianceSlotNumber selects one from that list, so it must be within the list's
            // range.
            return clusterCache.AllianceAreaIndices[allianceSlotNumber];
        }

        /// <summary>
        /// Get alliance object within the alliance area
        /// via slot index 255
        /// </summary>
        /// <param name="clusterId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public GalaxyObject GetAllianceObject(Guid clusterId, int areaId)
        {
            // The GalaxyObjectSlot.Alliance value is cast to byte because the area dictionary is
            // keyed by byte slot index.
            return GetAllianceArea(clusterId, areaId)[(byte)GalaxyObjectSlot.Alliance];
        }

        public GalaxyObject GetAllianceSunObject(Guid clusterId, int areaId)
        {
            return GetAllianceArea(clusterId, areaId)[253];
        }

        /// <summary>
        /// Get event object.
        /// </summary>
        /// <param name="clusterId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public GalaxyObject GetEventObject(Guid clusterId, int areaId)
        {
            // Slot 0 holds the event object only in event areas, so the object is returned just
            // when the cluster cache marks this area as AreaType.Event.
            GalaxyObject galaxyObject = _mapRepositoryAccess.ObjectRepository.GetMapObject(clusterId, areaId, 0);
            if (galaxyObject != null)
            {
                var areaType = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId).GetAreaType((byte)areaId);
                return areaType == AreaType.Event ? galaxyObject : null;
            }
            return null;
        }
    }
}
