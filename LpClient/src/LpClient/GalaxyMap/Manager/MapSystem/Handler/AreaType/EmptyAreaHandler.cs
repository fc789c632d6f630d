/*
 * Handles areas of the Empty type: creating or updating such an area adds no objects, and asking
 * for a position in it returns null. This lets the area dispatcher treat empty areas the same way
 * as every other type.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

using System;
using System.Collections.Generic;
using Common.MathUtils;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType
{
    public class EmptyAreaHandler : AreaTypeHandler
    {
        public override CommonData.TypeEnums.AreaType Type { get { return CommonData.TypeEnums.AreaType.Empty; } }

        protected override void InstantiateAreaType(Vector2 bottomLeft, Guid clusterId, byte areaIndex, int areaSeed, byte allianceSlotNumber, Dictionary<byte, Objects.GalaxyObject.GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
        }
        public override void UpdateAreaType(Guid clusterId, byte areaIndex, int areaSeed, Dictionary<byte, Objects.GalaxyObject.GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
        }

        /// <summary>
        /// Null tells callers that this area has no placeable position for any slot.
        /// </summary>
        public override Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot, int areaSeed)
        {
            return null;
        }
    }
}
