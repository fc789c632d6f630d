/*
 * Creates, updates, recycles and cleans up a cluster's map areas and turns a slot into a map
 * position. Through InitAccess it receives access to the repositories, the other handlers, the
 * camera and the config.
 */
using System;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public interface IAreaHandler
    {
        void InstantiateAreas(
            Guid clusterId,
            byte[] areas,
            bool isProgressive = false,
            int generationLimitModifier = 2);

        void CleanUpGalaxyObjects(int radius, int maxZoomLevel);

        /// <summary>
        /// Areas are keyed first by area byte, then by a byte inner key matching the repository's
        /// slot layout, and each entry holds a NewGalaxyObjectCommon.
        /// </summary>
        void UpdateAreas(
            Guid clusterId, 
            System.Collections.Generic.Dictionary<byte, 
            System.Collections.Generic.Dictionary<byte, 
            NewGalaxyObjectCommon>> areas        
        );

        /// <summary>
        /// Recycling clears the area's cache by default; pass false to keep it.
        /// </summary>
        void RecycleArea(Guid clusterId, int areaIndex, bool clearCache = true);
        void ForceAreaUpdate(Guid clusterId, int areaIndex);
        AreaTypeHandler GetAreaTypeHandler(CommonData.TypeEnums.AreaType areaType);

		void InitAccess(
            IMapRepositoryAccess mapRepositoryAccess,
            IMapHandlerAccess mapHandlerAccess,
            IMapCameraAccess mapCameraAccess,
            IMapConfigAccess mapConfigAccess
        );

        /// <summary>
        /// The result is nullable, so callers must handle a slot that has no position.
        /// </summary>
        Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot);
    }
}
