/*
 * Builds, refreshes, positions and removes galaxy-map areas for a cluster by looking up each
 * area's type in the cluster cache and passing the work to one handler per area type. InitAccess
 * must run first, because it stores the repository, handler, camera and config access objects and
 * builds the handler table from them; until then GetAreaTypeHandler returns null. Areas that
 * matter less are filtered out by camera zoom, and CleanUpGalaxyObjects frees far-away or
 * unimportant areas a few at a time, while keeping the player's home area and the currently
 * selected areas.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using Common.Logic;
using Common.MathUtils;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public class AreaHandler : IAreaHandler
    {
        private IMapRepositoryAccess _mapRepositoryAccess;
        private IMapHandlerAccess _mapHandlerAccess;
        private IMapCameraAccess _mapCameraAccess;
        private IMapConfigAccess _mapConfigAccess;

        /// <summary>
        /// Keyed by each handler's own Type property, so there is one entry per area type; it stays
        /// null until InitAccess has run.
        /// </summary>
        private Dictionary<CommonData.TypeEnums.AreaType, AreaTypeHandler> _areaTypeHandlers;

        public void InitAccess(IMapRepositoryAccess mapRepositoryAccess, IMapHandlerAccess mapHandlerAccess, IMapCameraAccess mapCameraAccess, IMapConfigAccess mapConfigAccess)
        {
            _mapRepositoryAccess = mapRepositoryAccess;
            _mapHandlerAccess = mapHandlerAccess;
            _mapCameraAccess = mapCameraAccess;
            _mapConfigAccess = mapConfigAccess;

            InitAreaTypeHandlers();
        }

        private void InitAreaTypeHandlers()
        {
            // AreaTypeComparer is supplied as the key comparer, so key equality and hashing follow
            // its rules rather than the enum's default ones.
            _areaTypeHandlers = new Dictionary<CommonData.TypeEnums.AreaType, AreaTypeHandler>(new AreaTypeComparer());

            var typeHandlers = new AreaTypeHandler[] { new AllianceAreaHandler(), new EventAreaHandler(), new NormalAreaHandler(), new RelayAreaHandler(), new EmptyAreaHandler() };

            foreach (var typeHandler in typeHandlers)
            {
                // Each sub-handler gets the same access objects before it is registered, so it can
                // reach the repositories, camera and config on its own.
                typeHandler.InitAccess(_mapRepositoryAccess, _mapHandlerAccess, _mapCameraAccess, _mapConfigAccess);
                // Dictionary.Add throws if two handlers report the same Type, so each handler
                // class has to return a distinct area type.
                _areaTypeHandlers.Add(typeHandler.Type, typeHandler);
            }
        }

        /// <summary>
        /// In progressive mode only part of the list is built per call. With 10 areas and the
        /// default modifier of 2, the limit is 10 / 2 = 5, and the method returns once 6 areas have
        /// been instantiated. A modifier of zero would cause integer division by zero, but only
        /// when isProgressive is true, because the &amp;&amp; check stops before the division
        /// otherwise.
        /// </summary>
        public void InstantiateAreas(Guid clusterId, byte[] areas, bool isProgressive = false, int generationLimitModifier = 2)
        {
            int areaCounter = 0;
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);

            foreach (var area in areas)
            {
                // areaCounter only counts areas the type handler reports as instantiated, so
                // skipped or refused areas do not use up the per-call budget.
                if (isProgressive && areaCounter > areas.Length / generationLimitModifier)
                {
                    return;
                }

                // When the camera zoom is above 2000, only Event areas and Alliance areas with
                // cached data are built; all other areas are skipped.
                if (IsNotImportantFromAfar(clusterId, area, 2000))
                {
                    continue;
                }

                var areaType = clusterCache.GetAreaType(area);
                var areaTypeHandler = GetAreaTypeHandler(areaType);

                if (areaTypeHandler.InstantiateArea(clusterId, area, clusterCache))
                {
                    areaCounter++;
                }
            }

        }


        /// <summary>
        /// The outer key of areas is the area index and the inner dictionary holds the object data
        /// for each slot of that area.
        /// </summary>
        public void UpdateAreas(Guid clusterId, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> areas)
        {
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
            foreach (var pair in areas)
            {
                var areaHash = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId).GetAreaHash(pair.Key);
                var objectsInArea = _mapRepositoryAccess.ObjectRepository.GetArea(clusterId, pair.Key);

                // Areas that were never instantiated have no object dictionary, so incoming data
                // for them is ignored rather than creating objects here.
                if (objectsInArea == null)
                {
                    continue;
                }

                var areaType = clusterCache.GetAreaType(pair.Key);
                var areaTypeHandler = GetAreaTypeHandler(areaType);
                // The area hash is passed as the handler's area seed, which lets seeded handlers
                // recompute the same positions they used when the area was created.
                areaTypeHandler.UpdateAreaType(clusterId, pair.Key, areaHash, objectsInArea, pair.Value);
            }
        }

        /// <summary>
        /// The area hash is used as the seed, so repeated calls for the same area and slot give the
        /// same position. The cast to byte means an index above 255 wraps around, for example 256
        /// becomes 0.
        /// </summary>
        public Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot)
        {
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
            var areaHash = clusterCache.GetAreaHash((byte)areaIndex);
            var areaType = clusterCache.GetAreaType((byte)areaIndex);
            var areaTypeHandler = GetAreaTypeHandler(areaType);

            return areaTypeHandler.GetCoordinatePosition(clusterId, areaIndex, slot, areaHash);
        }

        /// <summary>
        /// Pass clearCache as false to drop the scene objects while keeping the cached area data.
        /// </summary>
        public void RecycleArea(Guid clusterId, int areaIndex, bool clearCache = true)
        {
            if (clearCache)
            {
                var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
                if (clusterCache != null) clusterCache.ClearAreaCache((byte)areaIndex);
            }

            var areaDictionary = _mapRepositoryAccess.ObjectRepository.GetArea(clusterId, areaIndex);
            if (areaDictionary == null)
            {
                return;
            }

            foreach (var pair in areaDictionary)
            {
                // Each object is recycled before the area entry is removed, so none is left active
                // without a repository entry.
                pair.Value.Recycle();
            }

            _mapRepositoryAccess.ObjectRepository.RemoveArea(clusterId, areaIndex);
        }

        public AreaTypeHandler GetAreaTypeHandler(CommonData.TypeEnums.AreaType areaType)
        {
            if (_areaTypeHandlers == null)
            {
                return null;
            }
            // The dictionary indexer throws KeyNotFoundException for an area type that has no
            // registered handler.
            return _areaTypeHandlers[areaType];
        }

        /// <summary>
        /// Does not refresh anything directly; it raises a fetch request for this single area and
        /// leaves the actual request and update to whatever handles the event.
        /// </summary>
        public void ForceAreaUpdate(Guid clusterId, int areaIndex)
        {
            Events.Fire(new GameEvent.MapFetchAreasEvent()
            {
                AreasToRequest = new Dictionary<Guid, byte[]>()
                {
                    { clusterId, new byte[] { (byte)areaIndex } }
                }
            });
        }

        /// <summary>
        /// radius is measured in universal coordinates from the area the loader reports as current.
        /// maxZoomLevel is the zoom above which unimportant areas are dropped even when they are
        /// close.
        /// </summary>
        public void CleanUpGalaxyObjects(int radius, int maxZoomLevel)
        {
            var currentArea = SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.GetCurrentArea_UniversalCoordinate();
            var removalAreas = new List<byte>();
            var objects = _mapRepositoryAccess.ObjectRepository.GetAllClusters();

            foreach (var cluster in objects)
            {
                foreach (var area in cluster.Value)
                {
                    // Caps removals per cluster per call. A cluster with 32 loaded areas gives 32
                    // / 16 = 2, so the loop breaks once 3 areas are queued; a cluster with fewer
                    // than 16 areas can lose at most one per call.
                    if (removalAreas.Count > cluster.Value.Count / 16)
                    {
                        break;
                    }

                    // Three areas are never freed here: the player's home area, the last selected
                    // coordinate's area and the area of the object that is currently selected.
                    if (IsHomeArea(cluster.Key, area.Key))
                    {
                        continue;
                    }

                    if (IsLastScoutedArea(cluster.Key, area.Key))
                    {
                        continue;
                    }

                    if (IsCurrentSelectedObjectsArea(cluster.Key, area.Key))
                    {
                        continue;
                    }

                    var areaUniversalCoordinate = ClusterLogic.GetUniversalCoordinateForArea(_mapRepositoryAccess.CacheRepository, cluster.Key, area.Key);

                    if (Point2.Distance(areaUniversalCoordinate, currentArea) > radius || IsNotImportantFromAfar(cluster.Key, area.Key, maxZoomLevel))
                    {
                        foreach (var galaxyObject in area.Value)
                        {
                            galaxyObject.Value.Recycle();
                        }
                        removalAreas.Add(area.Key);
                    }
                }

                // Removal happens after the inner loop rather than inside it, so the area
                // collection is not changed while it is being enumerated.
                foreach (var removalArea in removalAreas)
                {
                    _mapRepositoryAccess.ObjectRepository.RemoveArea(cluster.Key, removalArea);
                }
                // The list is reused for the next cluster, so it must be emptied here or the
                // per-cluster cap would count areas from earlier clusters.
                removalAreas.Clear();
            }
        }

        private bool IsNotImportantFromAfar(Guid clusterId, byte areaIndex, int maxZoomLevel)
        {
            // An area counts as unimportant only while the camera zoom is strictly greater than
            // maxZoomLevel; at or below that level every area is kept.
            return _mapCameraAccess.Camera.Zoom > maxZoomLevel && !IsImportantArea(clusterId, areaIndex);
        }

        private bool IsImportantArea(Guid clusterId, byte areaIndex)
        {
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
            var areaType = clusterCache.GetAreaType(areaIndex);

            // Alliance areas matter only when their area cache holds at least one entry, and Event
            // areas always matter. Every other area type is treated as unimportant.
            switch (areaType)
            {
                case CommonData.TypeEnums.AreaType.Alliance:
                    var areaData = clusterCache.GetAreaCache(areaIndex);
                    if (areaData == null || areaData.Count == 0)
                    {
                        return false;
                    }

                    return true;
                case CommonData.TypeEnums.AreaType.Event:
                    return true;
            }

            return false;
        }

        private bool IsHomeArea(Guid clusterId, byte areaIndex)
        {
            if (clusterId == ClientCache.OwnPlayer.ClusterId && 
                areaIndex == (byte)ClientCache.OwnPlayer.AreaId)
            {
                return true;
            }
            return false;
        }

        private bool IsLastScoutedArea(Guid clusterId, byte areaIndex)
        {
            // A missing selection, or one with an empty cluster id, means no area is protected by
            // this check.
            if (ClientCache.CurrentSelectedGalaxyObjectCoordinate == null || ClientCache.CurrentSelectedGalaxyObjectCoordinate.ClusterId == Guid.Empty)
            {
                return false;
            }

            if (clusterId == ClientCache.CurrentSelectedGalaxyObjectCoordinate.ClusterId &&
                areaIndex == (byte)ClientCache.CurrentSelectedGalaxyObjectCoordinate.AreaId)
            {
                return true;
            }
            return false;
        }

        private bool IsCurrentSelectedObjectsArea(Guid clusterId, byte areaIndex)
        {
            var currentSelectedObject = MapTouchHandler.Instance.CurrentSelectedObject;
            if (currentSelectedObject == null)
            {
                return false;
            }

            if (clusterId == currentSelectedObject.Data.ClusterId &&
                areaIndex == currentSelectedObject.Data.AreaIndex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only acts on Alliance areas. It clears the child objects and then recycles the rings and
        /// slots of the alliance object in that area.
        /// </summary>
        private void SimplifyAllianceArea(Guid clusterId, int areaIndex)
        {
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
            var areaType = clusterCache.GetAreaType((byte)areaIndex);
            if (areaType != CommonData.TypeEnums.AreaType.Alliance)
            {
                return;
            }

            var areaTypeHandler = GetAreaTypeHandler(CommonData.TypeEnums.AreaType.Alliance);
            areaTypeHandler.ClearArea(clusterId, areaIndex);
            var mapObject = MapManager.Instance.ObjectRepository.GetMapObject(clusterId, areaIndex, (int)GalaxyObjectSlot.Alliance);
            mapObject.AllianceSlotManager.RecycleAllRings();
            mapObject.AllianceSlotManager.RecycleAllSlots();
        }

    }
}
