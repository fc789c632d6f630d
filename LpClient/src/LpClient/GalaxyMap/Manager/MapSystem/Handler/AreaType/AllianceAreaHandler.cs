/*
 * Builds and refreshes alliance areas on the galaxy map. Each such area has a central alliance
 * object and a relic object placed at the same seeded point, and the children of the alliance are
 * placed into its alliance slots. When data arrives, the area is either filled with stations,
 * relics and an optional relic-overflow object, or reset to seed data if it is empty. The offset
 * generator is reseeded with the area seed before each use, so creation and later position lookups
 * give the same centre point.
 */
using System;
using System.Collections.Generic;
using Common.Logic;
using Common.MathUtils;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction;
using LpClient.GameEvents;
using UnityEngine;
using GalaxyObjectType = CommonData.TypeEnums.GalaxyObjectType;
using Random = Common.MathUtils.Random;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType
{
    public class AllianceAreaHandler : AreaTypeHandler
    {
        public override CommonData.TypeEnums.AreaType Type
        {
            get { return CommonData.TypeEnums.AreaType.Alliance; }
        }

        /// <summary>
        /// Shared by every call and reseeded with the area seed each time, so its output depends
        /// only on that seed and not on earlier calls.
        /// </summary>
        private readonly Random _offsetRand = new Random();

        protected override void InstantiateAreaType(Vector2 bottomLeft, Guid clusterId, byte areaIndex, int areaSeed, byte allianceSlotNumber, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            // Seeding here, and again in GetCoordinatePosition, makes both draw the same two
            // offsets, so positions reported later match where the objects were placed.
            _offsetRand.Initialize(areaSeed);

            var middle = GetTargetPosition(bottomLeft, 0, _offsetRand);
            var allianceObject = MapHandlerAccess.ObjectHandler.GenerateObject(middle);
            allianceObject.Data.SetCoordinateData(clusterId, areaIndex, (byte)GalaxyObjectSlot.Alliance, allianceSlotNumber);

            var relicSlotObject = MapHandlerAccess.ObjectHandler.GenerateObject(middle);
            relicSlotObject.Data.SetCoordinateData(clusterId, areaIndex, (byte)GalaxyObjectSlot.Relic, allianceSlotNumber);

            // Keys come from the SlotIndex that SetCoordinateData just set. Dictionary.Add throws
            // if the area already holds objects in these slots.
            objectsInArea.Add(allianceObject.Data.SlotIndex, allianceObject);
            objectsInArea.Add(relicSlotObject.Data.SlotIndex, relicSlotObject);

            if (areaData != null)
            {
                // Data that arrives together with the area is applied at once, so a new area does
                // not first show in its empty state.
                UpdateAreaType(clusterId, areaIndex, areaSeed, objectsInArea, areaData);
            }
        }



        public override void UpdateAreaType(Guid clusterId, byte areaIndex, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            // An empty data set means the area has no alliance; its children are cleared and the
            // two core objects get seed and empty data instead.
            if (areaData.Count > 0)
            {
                HandleAlliance(clusterId, areaIndex, objectsInArea, areaData);
            }
            else
            {
                ClearArea(clusterId, areaIndex);
                HandleAllianceSeed(clusterId, areaIndex, objectsInArea);
            }
        }

        private void HandleAlliance(Guid clusterId, byte areaIndex, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            // Both core slots must already be in objectsInArea, because the indexer throws if
            // either is missing; InstantiateAreaType creates them.
            var allianceObject = objectsInArea[(byte)GalaxyObjectSlot.Alliance];
            var relicStationObject = objectsInArea[(byte)GalaxyObjectSlot.Relic];
            var relicStationData = GetObjectData(areaData, (byte)GalaxyObjectSlot.Relic);
            var allianceData = GetObjectData(areaData, (byte)GalaxyObjectSlot.Alliance);

            // If either core object's data is missing, the method returns without changing
            // anything, so the area keeps its previous contents.
            if (relicStationData == null || allianceData == null)
            {
                return;
            }

            allianceObject.Data.NewGalaxyObjectCommon = allianceData;
            relicStationObject.Data.NewGalaxyObjectCommon = relicStationData;

            // TargetId is read after the new data has been assigned, so the check uses the
            // incoming alliance data.
            var isHomeAlliance = allianceObject.Data.TargetId == ClientCache.OwnPlayer.AllianceId;
            var relicOverflowObject = MapRepositoryAccess.ObjectRepository.GetMapObject(clusterId, areaIndex, (int)GalaxyObjectSlot.RelicOverflow);
            var hasRelicOverflowObject = relicOverflowObject != null;
            // The overflow position is captured before the clear below, so a recreated overflow
            // object keeps its old place; without an existing one it starts at the alliance
            // object's position.
            var relicOverflowPosition = hasRelicOverflowObject ? relicOverflowObject.transform.position : (Vector3?)null;

            ClearAreaWithExceptions(clusterId, areaIndex, new int[] { (int)GalaxyObjectSlot.Relic, (int)GalaxyObjectSlot.Alliance });

            foreach (var pair in areaData)
            {
                if (IsAllianceObject(pair.Key))
                {
                    continue;
                }

                // Other players' alliances hide level-0 alliance stations and the relic-overflow
                // object; only the player's own alliance shows them.
                if (isHomeAlliance == false)
                {
                    if(IsUnfinishedStation(pair.Value.Level, pair.Value.Type) || IsRelicOverflow(pair.Key))
                        continue;
                }

                GalaxyObject childObject = null;

                if (IsRelicOverflow(pair.Key))
                { 

                    childObject = CreateChildObject(clusterId, areaIndex, !hasRelicOverflowObject ? allianceObject.transform.position : relicOverflowPosition.Value, pair, allianceObject);
                    if (!objectsInArea.ContainsKey(pair.Key))
                    {
                        objectsInArea.Add(pair.Key, childObject); 
                    }
                }
                else
                {
                    // Objects whose slot has no matching alliance slot are skipped, and the slot
                    // that is found records the child as its occupant.
                    var allianceSlot = allianceObject.AllianceSlotManager.GetSlotAt(pair.Key);
                    if (allianceSlot != null)
                    {
                        childObject = CreateChildObject(clusterId, areaIndex, allianceSlot.transform.position, pair, allianceObject);
                     
                        allianceSlot.OccupyingObject = childObject;
                        if (!objectsInArea.ContainsKey(pair.Key))
                        {
                            objectsInArea.Add(pair.Key, childObject);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

                if (isHomeAlliance && childObject != null)
                {
                    // Relics in the player's own alliance that the player has not yet seen have
                    // their sprite disabled rather than being left out, so the object still exists
                    // in the area.
                    if (childObject.Data.Type == (int)GalaxyObjectType.Relic)
                    {
                       var relicId = childObject.Data.TargetId;
                       var shouldBeHidden = !RelicIntroductionStatusLogic.IsRelicSeen(relicId);

                       if(shouldBeHidden)
                           childObject.SpriteRenderer.gameObject.SetActive(false);
                    }
                }
            }

            if (isHomeAlliance)
            {
                Events.Fire(new GameEvent.MapFetchHomeAllianceEvent());
            }
        }

        /// <summary>
        /// Reuses the object already stored in that slot when there is one and only generates a new
        /// one otherwise. In both cases it takes on the alliance's slot number and the new data.
        /// </summary>
        private GalaxyObject CreateChildObject(Guid clusterId, byte areaIndex, Vector3 position, KeyValuePair<byte, NewGalaxyObjectCommon> galaxyObjectData, GalaxyObject allianceObject)
        {
            var childObject = MapRepositoryAccess.ObjectRepository.GetMapObject(clusterId, areaIndex, galaxyObjectData.Key);
            if (childObject == null)
            {
                childObject = MapHandlerAccess.ObjectHandler.GenerateObject(position);
            }
            childObject.Data.SetCoordinateData(clusterId, areaIndex, galaxyObjectData.Key, allianceObject.Data.AllianceSlotNumber);
            childObject.Data.NewGalaxyObjectCommon = galaxyObjectData.Value;

            return childObject;
        }

        private static void HandleAllianceSeed(Guid clusterId, byte areaIndex, Dictionary<byte, GalaxyObject> objectsInArea)
        {
            objectsInArea[(byte)GalaxyObjectSlot.Relic].Data.NewGalaxyObjectCommon = GalaxyObjectModel.AllianceSeedData;
            // Seed relics get a pseudo id built from the cluster id and area index, so the same
            // area always ends up with the same id.
            objectsInArea[(byte)GalaxyObjectSlot.Relic].Data.TargetId = ClusterLogic.GeneratePseudoIdFromCoordinate(clusterId, areaIndex);
            objectsInArea[(byte)GalaxyObjectSlot.Alliance].Data.NewGalaxyObjectCommon = GalaxyObjectModel.EmptyData;
        }

        private bool IsUnfinishedStation(byte level, byte type)
        {
            return level == 0 && type == (byte)GalaxyObjectType.AllianceStation;
        }

        private bool IsRelicOverflow(byte galaxyObjectSlot)
        {
            return galaxyObjectSlot == (byte)GalaxyObjectSlot.RelicOverflow;
        }

        private bool IsAllianceObject(byte galaxyObjectSlot)
        {
            return galaxyObjectSlot == (byte)GalaxyObjectSlot.Relic || galaxyObjectSlot == (byte)GalaxyObjectSlot.Alliance;
        }

        public override void ClearArea(Guid clusterId, int areaIndex)
        { 
            ClearAreaWithExceptions(clusterId, areaIndex, new int[] { (int)GalaxyObjectSlot.Relic, (int)GalaxyObjectSlot.Alliance });
        }


        /// <summary>
        /// The slot does not change the result, so every slot in an alliance area resolves to the
        /// same centre point.
        /// </summary>
        public override Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot, int areaSeed)
        {
            var bottomLeft = GetBottomLeftUnityCoordinate(clusterId, (byte)areaIndex);
            _offsetRand.Initialize(areaSeed);
            return GetTargetPosition(bottomLeft, slot, _offsetRand);
        }

        protected override Vector2 GetTargetPosition(Vector2 bottomLeft, int slot, Random offsetRand)
        {
            // Each axis gets an offset between minus and plus a quarter of a grid cell. With a
            // grid size of 100 this is between -25 and 25, where the int casts also truncate
            // fractional bounds.
            var offset_x = offsetRand.Next((int)(-MapConfigAccess.Constant.GridSize_UnityUnit / 4f), (int)(MapConfigAccess.Constant.GridSize_UnityUnit / 4f));
            var offset_y = offsetRand.Next((int)(-MapConfigAccess.Constant.GridSize_UnityUnit / 4f), (int)(MapConfigAccess.Constant.GridSize_UnityUnit / 4f));
            // Moves the point to the centre of the area. With 10 slots per area side and a grid
            // size of 100, this adds (500, 500) to the bottom-left corner before the offset is
            // applied.
            var targetPosition = bottomLeft + new Vector2(offset_x, offset_y) + new Vector2(MapConfigAccess.Constant.AreaSize_SlotUnit * MapConfigAccess.Constant.GridSize_UnityUnit / 2f, MapConfigAccess.Constant.AreaSize_SlotUnit * MapConfigAccess.Constant.GridSize_UnityUnit / 2f);
        
            return targetPosition;
        }
    }
}
