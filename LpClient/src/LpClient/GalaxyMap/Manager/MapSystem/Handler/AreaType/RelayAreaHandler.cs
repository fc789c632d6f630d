/*
 * Handles relay areas by doing nothing: no objects are created or updated. GetCoordinatePosition
 * returns null for every slot, so callers get no position inside a relay area.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType
{
    public class RelayAreaHandler : AreaTypeHandler
    {
        public override CommonData.TypeEnums.AreaType Type
        {
            get
            {
                return CommonData.TypeEnums.AreaType.Relay;
            }
        }
        /// <summary>
        /// InstantiateArea still registers an empty object dictionary for the area before calling
        /// this, so the area counts as instantiated.
        /// </summary>
        protected override void InstantiateAreaType(Vector2 bottomLeft, Guid clusterId, byte areaIndex, int areaSeed, byte allianceSlotNumber, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            //We don't need relays yet
        }

        public override void UpdateAreaType(Guid clusterId, byte areaIndex, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            //We don't need relays yet
        }

        public override Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot, int areaSeed)
        {
            //We don't need relays yet
            return null;
        }
    }
}
