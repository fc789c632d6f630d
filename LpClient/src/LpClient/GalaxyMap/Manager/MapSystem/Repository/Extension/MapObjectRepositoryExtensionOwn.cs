using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension
{
    /// <summary>
    /// Holds the own player's galaxy object and derives from it the alliance, station and relic
    /// lookups.
    /// </summary>
    public class MapObjectRepositoryExtensionOwn : IMapObjectRepositoryExtensionOwn
    {
        private IMapRepositoryAccess _mapRepositoryAccess;

        private GalaxyObject _ownPlayerGalaxyObject;

        public MapObjectRepositoryExtensionOwn()
        {
        }

        #region Init

        public void InitAccess(IMapRepositoryAccess mapRepositoryAccess)
        {
            _mapRepositoryAccess = mapRepositoryAccess;
        }

        #endregion

        /// <summary>
        /// Set own player level
        /// </summary>
        public void UpdateOwnPlayerLevel()
        {
            if (OwnPlayerGalaxyObject == null)
                return;

            var clusterId = OwnPlayerGalaxyObject.Data.ClusterId;
            var areaIndex = OwnPlayerGalaxyObject.Data.AreaIndex;
            var slotIndex = OwnPlayerGalaxyObject.Data.SlotIndex;
            var clusterCache = _mapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);
            // The level is written only when both the cluster cache and the area cache exist, and
            // then goes to both the cache and the object's data so they agree.
            if (clusterCache == null) return;
            var areaCache = clusterCache.GetAreaCache(areaIndex);
            if (areaCache != null)
            {
                // The cast keeps only the low byte of the level.
                var level = (byte)GameEvents.ClientCache.OwnPlayer.Level;
                areaCache[slotIndex].Level = level;
                OwnPlayerGalaxyObject.Data.Level = level;
            }
        }

        /// <summary>
        /// Get all children of own alliance area
        /// </summary>
        /// <returns></returns>
        public Dictionary<byte, GalaxyObject> GetChildrenOfOwnAllianceObject()
        {
            // Gives null when there is no own player or the player is in no alliance. Callers must
            // handle null.
            if (OwnAllianceObject == null)
                return null;

            var clusterId = OwnAllianceObject.Data.ClusterId;
            var areaIndex = OwnAllianceObject.Data.AreaIndex;
            return _mapRepositoryAccess.ObjectRepositoryExtension.GetAllianceArea(clusterId, areaIndex);
        }

        /// <summary>
        /// Get galaxy object from alliance area
        /// By checking on target's id
        /// </summary>
        /// <param name="targetId"></param>
        /// <returns></returns>
        public GalaxyObject GetGalaxyObjectFromAllianceArea(System.Guid targetId)
        {
            var ownAllianceArea = GetChildrenOfOwnAllianceObject();
            // Gives null when the player has no alliance, since the area map is then null.
            if (ownAllianceArea == null) return null;
            return ownAllianceArea.Values.FirstOrDefault(g => g.Data.TargetId == targetId);
        }

        /// <summary>
        /// Get own alliance Object in the own player's area,
        /// Because alliance is located at slot index 255
        /// </summary>
        /// <returns></returns>
        public GalaxyObject GetOwnAllianceObject()
        {
            // Reads slot 255 of the player's area from the client cache without checking alliance
            // membership. OwnAllianceObject checks membership.
            return _mapRepositoryAccess.ObjectRepository.GetMapObject(GameEvents.ClientCache.OwnPlayer.ClusterId
                                , GameEvents.ClientCache.OwnPlayer.AreaId,
                                    (int)GalaxyObjectSlot.Alliance);
        }

        /// <summary>
        /// Get own alliance relic overflow Object, index [254]
        /// </summary>
        /// <returns></returns>
        public GalaxyObject GetOwnRelicOverflowObject()
        {
            var allianceChildren = GetChildrenOfOwnAllianceObject();
            if (allianceChildren == null) return null;
            GalaxyObject relicOverflowObject;
            // The relic overflow object sits in slot 254. TryGetValue returns null when that slot
            // is empty.
            allianceChildren.TryGetValue((byte)GalaxyObjectSlot.RelicOverflow, out relicOverflowObject);
            return relicOverflowObject;
        }

        public AllianceSlotManager OwnAllianceSlotManager
        {
            get
            {
                return OwnAllianceObject == null ? null : OwnAllianceObject.GetComponentInChildren<AllianceSlotManager>();
            }
        }

        /// <summary>
        /// Own alliance galaxy object
        /// </summary>
        public GalaxyObject OwnAllianceObject
        {
            get
            {
                // The alliance is looked up only when the player's object is present and marked as
                // part of an alliance, and it lives in the same area as the player.
                if (OwnPlayerGalaxyObject != null && OwnPlayerGalaxyObject.Data.IsPartOfAnAlliance)
                    return _mapRepositoryAccess.ObjectRepositoryExtension.GetAllianceObject(OwnPlayerGalaxyObject.Data.ClusterId, 
                        OwnPlayerGalaxyObject.Data.AreaIndex);

                return null;
            }
        }

        /// <summary>
        /// Own player's NewGalaxyObjectCommon.
        /// </summary>
        public NewGalaxyObjectCommon OwnPlayerNewGalaxyObjectCommon
        {
            // Throws when the own player's object is not set.
            get { return OwnPlayerGalaxyObject.Data.NewGalaxyObjectCommon; }
        }

        /// <summary>
        /// Own player's galaxy object.
        /// </summary>
        public GalaxyObject OwnPlayerGalaxyObject
        {
            get { return _ownPlayerGalaxyObject; }
        }

        /// <summary>
        /// Nullify own galaxy object.
        /// </summary>
        public void NullifyOwnGalaxyObject()
        {
            _ownPlayerGalaxyObject = null;
        }

        /// <summary>
        /// Set own galaxy object.
        /// </summary>
        public void SetOwnGalaxyObject()
        {
            // Clears first, so if no slot matches, or the lookup throws, the old object is not
            // kept.
            NullifyOwnGalaxyObject();

            var dictionary = _mapRepositoryAccess.ObjectRepository.GetArea(GameEvents.ClientCache.OwnPlayer.ClusterId, GameEvents.ClientCache.OwnPlayer.AreaId);
            // Searches the player's area for the object whose target id equals the own player id.
            // It stays null if none is found.
            _ownPlayerGalaxyObject = dictionary.Values.FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == GameEvents.ClientCache.OwnPlayer.Id);
        }

        public bool IsAllianceConstructionBusy
        {
            get
            {
                // Gives false when the player has no alliance, since the children map is null here.
                // Stations without StationCommon are skipped.
                var allianceChildrenArea = _mapRepositoryAccess.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();
                if (allianceChildrenArea == null) return false;

                foreach (var children in allianceChildrenArea.Values)
                {
                    if (children.Data.Type == (int)GalaxyObjectType.AllianceStation)
                    {
                        if (children.Data.StationCommon == null)
                            continue;

                        if (children.Data.StationCommon.IsUpgrading)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Update own station
        /// </summary>
        /// <param name="stationCommon"></param>
        public void UpdateOwnStation(AllianceStationCommon stationCommon)
        {
            var allianceChildrenArea = _mapRepositoryAccess.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();
            if (allianceChildrenArea == null) return;
            // Replaces the data only on the first station whose id matches. Without an alliance it
            // does nothing.
            foreach (var ownAllianceObject in allianceChildrenArea.Values.Where(
                ownAllianceObject => ownAllianceObject.Data.StationCommon != null && ownAllianceObject.Data.StationCommon.Id == stationCommon.Id))
            {
                ownAllianceObject.Data.StationCommon = stationCommon;
                break;
            }
        }

        /// <summary>
        /// Update own alliance relic
        /// Search through the own alliance area
        /// </summary>
        /// <param name="relicId"></param>
        /// <param name="relicState"></param>
        public void UpdateOwnRelic(System.Guid relicId, RelicState relicState)
        {
            var allianceChildrenArea = _mapRepositoryAccess.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();
            // Without an alliance this does nothing.
            if (allianceChildrenArea == null) return;
            foreach (var ownAllianceObject in allianceChildrenArea.Values.Where(
                ownAllianceObject => ownAllianceObject.Data.RelicCommon != null && ownAllianceObject.Data.RelicCommon.RelicId == relicId))
            {
                // The state is written before UpdateRelic so the refresh reads the new state. Only
                // the first match is updated.
                ownAllianceObject.Data.RelicCommon.State = (int)relicState;
                ownAllianceObject.UpdateRelic();
                break;
            }
        }
    }
}
