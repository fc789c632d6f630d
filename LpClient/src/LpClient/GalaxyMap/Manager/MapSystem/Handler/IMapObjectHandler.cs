/*
 * Creates and updates galaxy map objects and moves focus onto them. It reaches the repositories,
 * the object container, the camera and the config through InitAccess, and it addresses targets by
 * cluster id, area index and slot index.
 */
using System;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public interface IMapObjectHandler
    {
        /// <summary>
        /// Applies a type change to objects that already exist on the map.
        /// </summary>
        void UpdateExistingGalaxyObjectsType(GalaxyObjectType type);
        void UpdateTargetName(Guid clusterId, int areaIndex, int slotIndex);
        void UpdateTargetId(Guid clusterId, int areaIndex, int slotIndex);
        GalaxyObject GenerateObject(Vector3 pos);
        void Focus();
        void Focus(GalaxyObject galaxyObject);

        /// <summary>
        /// Unlike the area handler, this InitAccess also receives the object container Transform,
        /// which generated objects can be placed under.
        /// </summary>
        void InitAccess(
            IMapRepositoryAccess mapRepositoryAccess,
            IMapObjectContainerAccess mapObjectContainerAccess,
            IMapCameraAccess mapCameraAccess,
            IMapConfigAccess mapConfigAccess);
    }
}
