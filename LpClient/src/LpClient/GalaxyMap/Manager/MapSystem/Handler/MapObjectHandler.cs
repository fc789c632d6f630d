/*
 * Finds, refreshes, spawns and focuses the camera on galaxy map objects held in the object
 * repository. InitAccess must run first, because every other method reads the four access fields
 * it sets. The parameterless Focus reads the selected coordinate from the client cache and falls
 * back in order: the stored object, then the area handler's computed position, then the own
 * player's object. LerpToCoordinate turns a cluster, area and slot into world units and hands them
 * to the camera wrapper for an animated move, while Focus moves the camera at once.
 */
using System;
using System.Linq;
using Common.Constants;
using Common.Configurations;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public class MapObjectHandler : IMapObjectHandler
    {
        private IMapCameraAccess _mapCameraAccess;
        private IMapRepositoryAccess _mapRepositoryAccess;
        private IMapObjectContainerAccess _mapObjectContainerAccess;
        private IMapConfigAccess _mapConfigAccess;

        public MapObjectHandler()
        {
        }

        #region Init

        public void InitAccess(IMapRepositoryAccess mapRepositoryAccess, IMapObjectContainerAccess mapObjectContainerAccess, IMapCameraAccess mapCameraAccess, IMapConfigAccess mapConfigAccess)
        {
            _mapRepositoryAccess = mapRepositoryAccess;
            _mapObjectContainerAccess = mapObjectContainerAccess;
            _mapCameraAccess = mapCameraAccess;
            _mapConfigAccess = mapConfigAccess;
        }

        #endregion

        /// <summary>
        /// Update object's type for all existing galaxy objects
        /// </summary>
        /// <param name="type"></param>
        public void UpdateExistingGalaxyObjectsType(GalaxyObjectType type)
        {
            // The clusters are nested key/value collections of cluster, then area, then slot, then
            // object, so all three levels are walked to reach every stored object.
            var allClusters =  _mapRepositoryAccess.ObjectRepository.GetAllClusters();
            foreach (var cluster in allClusters)
            {
                foreach (var area in cluster.Value)
                {
                    foreach (var galaxyObject in area.Value)
                    {
                        // Data.Type is stored as an int, so the enum is cast before comparing;
                        // only objects of the given type are refreshed.
                        if (galaxyObject.Value.Data.Type == (int)type)
                        {
                            galaxyObject.Value.UpdateType();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update targetName
        /// </summary>
        /// <param name="clusterId"></param>
        /// <param name="areaIndex"></param>
        /// <param name="slotIndex"></param>
        public void UpdateTargetName(Guid clusterId, int areaIndex, int slotIndex)
        {
            GalaxyObject galaxyObject = _mapRepositoryAccess.ObjectRepository.GetMapObject(clusterId, areaIndex, slotIndex);
            // A coordinate with no stored object is ignored rather than raising an error.
            if (galaxyObject == null)
                return;
            galaxyObject.UpdateName();
        }

        public void UpdateTargetId(Guid clusterId, int areaIndex, int slotIndex)
        {
            GalaxyObject galaxyObject = _mapRepositoryAccess.ObjectRepository.GetMapObject(clusterId, areaIndex, slotIndex);
            if (galaxyObject == null)
                return;
            galaxyObject.UpdateTargetId();
        }

        /// <summary>
        /// Generate galaxyObject from prefab pool
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public GalaxyObject GenerateObject(Vector3 pos)
        {
            GalaxyObject obj = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.SpawnType<GalaxyObject>();
            // Passing false keeps the local transform values instead of preserving the world pose.
            // The next line then sets the world position, so the object ends exactly at pos
            // whatever the container's transform is.
            obj.transform.SetParent(_mapObjectContainerAccess.ObjectContainer, false);
            obj.transform.position = pos;
            return obj;
        }

        public void LerpToCoordinate(System.Guid clusterId, byte areaIndex, byte slot)
        {
            var areaCoordinate = ClusterLogic.GetUniversalCoordinateForArea(_mapRepositoryAccess.CacheRepository, clusterId, areaIndex);
            // Area origin in world units is the area coordinate times slots per area side times
            // Unity units per slot; with side 16 and grid 2, area (3, 1) gives (96, 32).
            var areaCoordinatePos = new Vector2(areaCoordinate.x * _mapConfigAccess.Constant.AreaSize_SlotUnit * _mapConfigAccess.Constant.GridSize_UnityUnit, areaCoordinate.y * _mapConfigAccess.Constant.AreaSize_SlotUnit * _mapConfigAccess.Constant.GridSize_UnityUnit);
            // The slot is a row-major index inside the area, and the 0.5 moves to the cell centre.
            // With an integer side of 16 and grid 2, slot 35 is column 3, row 2, giving (7, 5).
            var localTargetCoordinate = new Vector2((slot % _mapConfigAccess.Constant.AreaSize_SlotUnit + 0.5f) * _mapConfigAccess.Constant.GridSize_UnityUnit, (slot / _mapConfigAccess.Constant.AreaSize_SlotUnit + 0.5f) * _mapConfigAccess.Constant.GridSize_UnityUnit);
            // Adding the in-area offset to the area origin gives the world target; for the
            // examples above this is (103, 37).
            areaCoordinatePos.Set(areaCoordinatePos.x + localTargetCoordinate.x, areaCoordinatePos.y + localTargetCoordinate.y);
            // This moves the camera over time at the configured focuser speed, unlike Focus, which
            // sets the position immediately.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(areaCoordinatePos, Conf.Instance.ZoomConstant.GalaxyMapFocuserSpeed);
        }

        /// <summary>
        /// Focus to specific coordinate waiting client cache store it, or focus to at least the area
        /// </summary>
        public void Focus()
        {
            var cache = GameEvents.ClientCache.CurrentSelectedGalaxyObjectCoordinate;
            // A null cache entry or an empty cluster id counts as no selection and focuses the own
            // player.
            if (cache != null && cache.ClusterId != Guid.Empty)
            {
                Guid clusterId = GameEvents.ClientCache.CurrentSelectedGalaxyObjectCoordinate.ClusterId;
                byte areaIndex = (byte)GameEvents.ClientCache.CurrentSelectedGalaxyObjectCoordinate.AreaId;
                byte slot = (byte)GameEvents.ClientCache.CurrentSelectedGalaxyObjectCoordinate.Slot;

                GalaxyObject galaxyObject = _mapRepositoryAccess.ObjectRepository.GetMapObject(clusterId, areaIndex, slot);

                if (galaxyObject == null)
                {
                    // No object is stored at the coordinate, so the area handler is asked for the
                    // slot's position. A null result falls back to the own player.
                    Vector2? pos = MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaIndex, slot);
                    if (pos != null)
                    {
                        Focus(pos.Value);
                    }
                    else
                    {
                        // The cast selects the public overload, whose null branch substitutes the
                        // own player's galaxy object.
                        Focus(null as GalaxyObject);
                    }
                }
                else
                {
                    Focus(galaxyObject);
                }
            }
            else
            {
                Focus(null as GalaxyObject);
            }

        }

        /// <summary>
        /// Focus the camera to a galaxy object.
        /// </summary>
        /// <param name="galaxyObject"></param>
        public void Focus(GalaxyObject galaxyObject)
        {
            if (galaxyObject == null)
            {
                galaxyObject = _mapRepositoryAccess.ObjectRepositoryExtensionOwn.OwnPlayerGalaxyObject;
            }

            // The Vector3 position converts to Vector2 here, dropping the object's z value.
            Focus(galaxyObject.transform.position);

        }

        /// <summary>
        /// Focus the camera to a specific vector 2 pos.
        /// </summary>
        /// <param name="pos"></param>
        private void Focus(Vector2 pos)
        {
            // The offset is added to the camera's position at wrapper creation, so the camera
            // keeps its original z. The Vector2 cast to Vector3 has z = 0, so it shifts only x and
            // y.
            _mapCameraAccess.Camera.Position = _mapCameraAccess.Camera.OriginalPosition + (Vector3)pos;
        }
    }
}
