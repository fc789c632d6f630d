/*
 * Shared base for the per-area-type handlers. InitAccess must run first; it sets the four access
 * objects that every other method reads. InstantiateArea registers an empty object dictionary for
 * an area, creating the cluster entry if needed. It then passes that dictionary to the subclass's
 * InstantiateAreaType together with the area seed, alliance slot number, bottom-left corner and
 * cached data. Helpers compute an area's corner, clear an area except kept slots or target ids,
 * and read one slot's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.MathUtils;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;
using Random = Common.MathUtils.Random;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public abstract class AreaTypeHandler
    {
        protected IMapRepositoryAccess MapRepositoryAccess;
        protected IMapHandlerAccess MapHandlerAccess;
        protected IMapCameraAccess MapCameraAccess;
        protected IMapConfigAccess MapConfigAccess;
        public abstract CommonData.TypeEnums.AreaType Type { get; }

        protected abstract void InstantiateAreaType(Vector2 bottomLeft, Guid clusterId, byte areaIndex, int areaSeed, byte allianceSlotNumber,
            Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData);

        public abstract void UpdateAreaType(Guid clusterId, byte areaIndex, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea,
            Dictionary<byte, NewGalaxyObjectCommon> areaData);

        public abstract Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot, int areaSeed);

        protected AreaTypeHandler()
        {
        }

        public virtual void InitAccess(IMapRepositoryAccess mapRepositoryAccess, IMapHandlerAccess mapHandlerAccess, IMapCameraAccess mapCameraAccess,
            IMapConfigAccess mapConfigAccess)
        {
            MapRepositoryAccess = mapRepositoryAccess;
            MapHandlerAccess = mapHandlerAccess;
            MapCameraAccess = mapCameraAccess;
            MapConfigAccess = mapConfigAccess;
        }

        /// <summary>
        /// Returns false if the area already has an object dictionary, even an empty one, so
        /// repeated calls never build an area twice. The dictionary is registered before
        /// InstantiateAreaType runs, so subclasses fill the stored instance directly.
        /// </summary>
        public bool InstantiateArea(Guid clusterId, byte areaIndex, ClusterCache clusterCache)
        {
            int areaSeed = clusterCache.GetAreaHash(areaIndex);
            byte allianceSlotNumber = clusterCache.GetAllianceSlotNumber(areaIndex);
            Vector2 bottomLeft = GetBottomLeftUnityCoordinate(clusterId, areaIndex);

            //If the cluster does not exist yet, we have to create it
            Dictionary<byte, GalaxyObject> clusterObject;

            //Check if we already have an object at this position: If so, return false to indicate that no further instantiation has to take place
            var clusterObjectCache = MapRepositoryAccess.ObjectRepository.GetCluster(clusterId);

            if (clusterObjectCache != null)
            {
                clusterObjectCache.TryGetValue(areaIndex, out clusterObject);
                if (clusterObject != null) 
                    return false;
            }
            else
            {
                clusterObjectCache = new Dictionary<byte, Dictionary<byte, GalaxyObject>>();
                MapRepositoryAccess.ObjectRepository.AddCluster(clusterId, clusterObjectCache);
            }
            clusterObject = new Dictionary<byte, GalaxyObject>();
            clusterObjectCache.Add(areaIndex, clusterObject);

            // May be null when nothing is cached; subclasses check before reading it.
            Dictionary<byte, NewGalaxyObjectCommon> areaData = clusterCache.GetAreaCache(areaIndex);

            InstantiateAreaType(bottomLeft, clusterId, areaIndex, areaSeed, allianceSlotNumber, clusterObject, areaData);
            return true;
        }

        public Vector2 GetBottomLeftUnityCoordinate(Guid clusterId, byte areaIndex)
        {
            Point2 areaUniCoord = ClusterLogic.GetUniversalCoordinateForArea(MapRepositoryAccess.CacheRepository, clusterId, areaIndex);
            Vector2 areaUnityCoord = new Vector2(areaUniCoord.x, areaUniCoord.y);

            // Area coordinate times AreaSize times GridSize: area (3, 2) with AreaSize 4 and
            // GridSize 10 gives (120, 80).
            Vector2 bottomLeft = new Vector2(areaUnityCoord.x * MapConfigAccess.Constant.AreaSize_SlotUnit * MapConfigAccess.Constant.GridSize_UnityUnit, areaUnityCoord.y * MapConfigAccess.Constant.AreaSize_SlotUnit * MapConfigAccess.Constant.GridSize_UnityUnit);

            return bottomLeft;
        }

        /// <summary>
        /// Recycles and removes every object not in `exceptionSlots` and whose TargetId is not in
        /// `exceptionIds`. Does nothing when the area is unknown.
        /// </summary>
        protected void ClearAreaWithExceptions(Guid clusterId, int areaIndex, int[] exceptionSlots, Guid[] exceptionIds = null)
        {
            Dictionary<byte, GalaxyObject> areaObjects = MapRepositoryAccess.ObjectRepository.GetArea(clusterId, areaIndex);
            if (areaObjects != null)
            {
                List<byte> keysToRemove = new List<byte>();
                foreach (KeyValuePair<byte, GalaxyObject> keyAndValue in areaObjects)
                {
                    if (exceptionSlots.Contains(keyAndValue.Key))
                        continue;

                    if (exceptionIds != null && exceptionIds.Contains(keyAndValue.Value.Data.TargetId))
                        continue;

                    keyAndValue.Value.Recycle();
                    keysToRemove.Add(keyAndValue.Key);
                }


                // Keys are removed after the loop because changing a Dictionary while enumerating
                // it throws.
                foreach (byte key in keysToRemove)
                {
                    areaObjects.Remove(key);
                }
            }
        }

        /// <summary>
        /// No-op by default; EventAreaHandler overrides it.
        /// </summary>
        public virtual void ClearArea(Guid clusterId, int areaIndex)
        {
        }

        protected virtual Vector2 GetTargetPosition(Vector2 bottomLeft, int slot, Random offsetRand)
        {
            return Vector2.zero;
        }

        /// <summary>
        /// Returns null when the slot has no data. `dataSlot` is cast to byte, and `areaData` must
        /// not be null.
        /// </summary>
        protected NewGalaxyObjectCommon GetObjectData(Dictionary<byte, NewGalaxyObjectCommon> areaData, int dataSlot)
        {
            NewGalaxyObjectCommon newGalaxyObjectCommon;
            areaData.TryGetValue((byte)dataSlot, out newGalaxyObjectCommon);
            return newGalaxyObjectCommon;
        }
    }
}
