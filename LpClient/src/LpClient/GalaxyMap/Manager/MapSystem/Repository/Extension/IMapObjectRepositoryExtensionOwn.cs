/*
 * Tracks the local player's own map objects: the own alliance object, its child areas, the relic
 * overflow object, and the player's galaxy object and data. Alongside the getters it has methods
 * that set, clear and update this state.
 */
using System;
using System.Collections.Generic;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension
{
    public interface IMapObjectRepositoryExtensionOwn
    {
        /// <summary>
        /// Children are keyed by byte, the same key type as the base repository's per-area slot
        /// dictionaries.
        /// </summary>
        Dictionary<byte, GalaxyObject> GetChildrenOfOwnAllianceObject();
        GalaxyObject GetGalaxyObjectFromAllianceArea(Guid targetId);
        GalaxyObject GetOwnAllianceObject();
        GalaxyObject GetOwnRelicOverflowObject();
        AllianceSlotManager OwnAllianceSlotManager { get; }
        GalaxyObject OwnAllianceObject { get; }
        NewGalaxyObjectCommon OwnPlayerNewGalaxyObjectCommon { get; }
        GalaxyObject OwnPlayerGalaxyObject { get; }
        /// <summary>
        /// NullifyOwnGalaxyObject and SetOwnGalaxyObject are the paired ways to clear and set the
        /// own player object.
        /// </summary>
        void NullifyOwnGalaxyObject();
        bool IsAllianceConstructionBusy { get; }
        void UpdateOwnPlayerLevel();
        void SetOwnGalaxyObject();
        /// <summary>
        /// Station updates take a full station record, while relic updates take only an id and a
        /// new state.
        /// </summary>
        void UpdateOwnStation(AllianceStationCommon stationCommon);
        void UpdateOwnRelic(Guid relicId, RelicState relicState);

        void InitAccess(IMapRepositoryAccess mapRepositoryAccess);
    }
}
