/*
 * Fills normal areas with planet objects and, when the campaign calls for it, an overseer. Planet
 * slots come from the cache repository for the area seed. Planets with server data receive that
 * data; the rest become bots, with a level drawn around the player's level and a layout chosen
 * from the area seed plus slot. Each planet sits in its grid cell with seeded jitter drawn in slot
 * order, and GetCoordinatePosition replays that sequence to find one slot's position. An overseer
 * position change empties the finder's cached location.
 */
using System;
using System.Collections.Generic;
using Common.Constants;
using Common.Constants.Campaign;
using Common.Constants.Campaign.Enum;
using Common.MathUtils;
using CommonData;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Manager.MapSystem.Utility;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameSystems;
using LpClient.GameSystems.Campaign;
using LpClient.Utility.Generic;
using UnityEngine;
using Random = Common.MathUtils.Random;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType
{
    public class NormalAreaHandler : AreaTypeHandler
    {
        /// <summary>
        /// Jitter source; each slot consumes two draws, in the order of the planet indices.
        /// </summary>
        private readonly Random _offsetRand = new Random();
        /// <summary>
        /// Reseeded per slot with areaSeed + slot, so a bot's level does not depend on other slots'
        /// draws.
        /// </summary>
        private readonly Random _levelRand = new Random();

        /// <summary>
        /// Created in InitAccess; the overseer handlers below need it assigned first.
        /// </summary>
        public CampaignOverseerFinder CampaignOverseerFinder { get; private set; }

        public NormalAreaHandler()
        {
            // Registered in the constructor and removed in the finalizer.
            Events.AddListener<OverseerGalaxyPositionShouldChangeEvent>(HandleOverseerGalaxyPositionShouldChangeEvent);
        }

        private void HandleOverseerGalaxyPositionShouldChangeEvent(OverseerGalaxyPositionShouldChangeEvent e)
        {
            // Makes the finder recompute the overseer location on its next lookup.
            CampaignOverseerFinder.PurgeCachedLocation();
        }

        public override void InitAccess(IMapRepositoryAccess mapRepositoryAccess, IMapHandlerAccess mapHandlerAccess, IMapCameraAccess mapCameraAccess, IMapConfigAccess mapConfigAccess)
        {
            base.InitAccess(mapRepositoryAccess, mapHandlerAccess, mapCameraAccess, mapConfigAccess);
            // Base InitAccess must run first because the finder is built from
            // MapRepositoryAccess.CacheRepository.
            CampaignOverseerFinder = new CampaignOverseerFinder(MapRepositoryAccess.CacheRepository, ClientCache.OwnPlayer.Id);
        }

        ~NormalAreaHandler()
        {
            Events.RemoveListener<OverseerGalaxyPositionShouldChangeEvent>(HandleOverseerGalaxyPositionShouldChangeEvent);
        }

        public override CommonData.TypeEnums.AreaType Type
        {
            get
            {
                return CommonData.TypeEnums.AreaType.Normal;
            }
        }

        protected override void InstantiateAreaType(Vector2 bottomLeft, Guid clusterId, byte areaIndex, int areaSeed, byte allianceSlotNumber, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            // Reseeding again after HandleOverseer resets the sequence, so planets get the same
            // jitter whether or not an overseer was generated. That keeps GetCoordinatePosition in
            // step.
            _offsetRand.Initialize(areaSeed);

            HandleOverseer(clusterId, areaIndex, areaSeed, objectsInArea);
            _offsetRand.Initialize(areaSeed);
            
            // Order matters: each generated planet consumes the next two jitter draws.
            foreach (int index in MapRepositoryAccess.CacheRepository.GetPlanetIndices(areaSeed))
            {
                // The object exists even without data; HandlePlanet sets its content.
                GeneratePlanetObject(bottomLeft, clusterId, areaIndex, index, objectsInArea, _offsetRand);

                //If new data was provided, that is the last step in the planet instantiation process - set the objects data
                if (areaData != null)
                {
                    HandlePlanet(index, areaSeed, objectsInArea, areaData);
                }
            }
        }

        /// <summary>
        /// Creates one object at the slot's jittered position and registers it by slot index;
        /// consumes two draws from `offsetRand`.
        /// </summary>
        private void GeneratePlanetObject(Vector2 bottomLeft, Guid clusterId, int areaIndex, int slot, Dictionary<byte, GalaxyObject> objectsInArea, Random offsetRand)
        {
            var targetPosition = GetTargetPosition(bottomLeft, slot, offsetRand);

            var newObj = MapHandlerAccess.ObjectHandler.GenerateObject(targetPosition);
            newObj.Data.SetCoordinateData(clusterId, (byte)areaIndex, (byte)slot, (byte)SpecialSlotType.NonAllianceSlot);
            objectsInArea.Add(newObj.Data.SlotIndex, newObj);
        }

        /// <summary>
        /// Reapplies data or bot values to planet objects that already exist. The indexer in
        /// HandlePlanet expects an object for every planet index; the overseer object is not
        /// touched.
        /// </summary>
        public override void UpdateAreaType(Guid clusterId, byte areaIndex, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            foreach (int index in MapRepositoryAccess.CacheRepository.GetPlanetIndices(areaSeed))
            {
                HandlePlanet(index, areaSeed, objectsInArea, areaData);
            }
        }

        /// <summary>
        /// Replays the draw sequence from a fresh seed, stopping at the requested slot. With
        /// indices [2, 5, 7], slot 5 uses the second pair of draws. Returns null when the slot is
        /// not a planet index.
        /// </summary>
        public override Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot, int areaSeed)
        {
            Vector2 bottomLeft = GetBottomLeftUnityCoordinate(clusterId, (byte)areaIndex);
            _offsetRand.Initialize(areaSeed);

            foreach (int index in MapRepositoryAccess.CacheRepository.GetPlanetIndices(areaSeed))
            {
                Vector2 targetPosition = GetTargetPosition(bottomLeft, index, _offsetRand);

                if (index == slot)
                    return targetPosition;
            }

            return null;
        }

        protected override Vector2 GetTargetPosition(Vector2 bottomLeft, int slot, Random offsetRand)
        {
            // Keeps the jitter Padding away from the cell edges: GridSize 10 and Padding 2 give 2
            // + r * 6.
            var xOffset = (float)offsetRand.NextDouble() * (MapConfigAccess.Constant.GridSize_UnityUnit - (MapConfigAccess.Constant.PaddingSize_UnityUnit * 2)) + MapConfigAccess.Constant.PaddingSize_UnityUnit;
            var yOffset = (float)offsetRand.NextDouble() * (MapConfigAccess.Constant.GridSize_UnityUnit - (MapConfigAccess.Constant.PaddingSize_UnityUnit * 2)) + MapConfigAccess.Constant.PaddingSize_UnityUnit;
            // The slot maps to a cell: column slot % AreaSize, row slot / AreaSize. AreaSize 4 and
            // slot 6 give column 2, row 1, i.e. (2 * GridSize, 1 * GridSize).
            var spaceHolderOffset = new Vector2((slot % MapConfigAccess.Constant.AreaSize_SlotUnit) * MapConfigAccess.Constant.GridSize_UnityUnit, (slot / MapConfigAccess.Constant.AreaSize_SlotUnit) * MapConfigAccess.Constant.GridSize_UnityUnit);
            var result = spaceHolderOffset + bottomLeft + new Vector2(xOffset, yOffset);

            return result;
        }

        private void HandleOverseer(Guid clusterId, byte areaId, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea)
        {
            CampaignStepConstant campaignStep = CampaignCache.CurrentCampaignStepConstant;
            // An overseer is only generated while the current campaign step targets one.
            if (campaignStep.TargetType == CampaignTargetType.Overseer)
            {
                GalaxyPositionData galaxyPositionData = CampaignOverseerFinder.GetTargetLocation(ClientCache.OwnPlayer.GalaxyPositionData);
                
                // Only the area holding the target location receives the overseer.
                if (clusterId == galaxyPositionData.ClusterId && areaId == galaxyPositionData.AreaId)
                {
                    Vector2 bottomLeft = GetBottomLeftUnityCoordinate(clusterId, areaId);
                    // Reseeded here, so the overseer takes the first two draws of the seed.
                    _offsetRand.Initialize(areaSeed);
                    GeneratePlanetObject(bottomLeft, galaxyPositionData.ClusterId, galaxyPositionData.AreaId, galaxyPositionData.Slot, objectsInArea, _offsetRand);

                    int slot = galaxyPositionData.Slot;
                    // The object was just added under the target slot, so the lookup finds it.
                    // Model data, campaign level and layout id then replace its defaults.
                    GalaxyObject overseer = objectsInArea[(byte)slot];
                    overseer.Data.NewGalaxyObjectCommon = GalaxyObjectModel.OverseerData;
                    overseer.Data.Level = (byte)CampaignCache.CurrentCampaignStepConstant.OverseerTarget.Level;

                    overseer.Data.TargetId = Singleton<BotsLayoutManager>.Instance.GetOverseerLayoutId(CampaignCache.CurrentCampaignStep);
                }
            }
        }

        /// <summary>
        /// Server data for the slot wins. Without it the slot becomes a bot whose level and layout
        /// are reproducible from areaSeed + slot.
        /// </summary>
        private void HandlePlanet(int galaxySlotNumber, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            NewGalaxyObjectCommon newGalaxyObjectCommon = GetObjectData(areaData, galaxySlotNumber);

            if (newGalaxyObjectCommon != null)
            {
                objectsInArea[(byte)galaxySlotNumber].Data.NewGalaxyObjectCommon = newGalaxyObjectCommon;
            }
            else
            {
                _levelRand.Initialize(areaSeed + galaxySlotNumber);

                objectsInArea[(byte)galaxySlotNumber].Data.NewGalaxyObjectCommon = GalaxyObjectModel.BotsData;
                // Example: player level 10, lower limit 2, upper limit 3 give Next(8, 14).
                int minLevel = ClientCache.OwnPlayer.Level - Conf.Instance.BotsConstant.BotsLowerLevelLimit;
                int maxLevel = ClientCache.OwnPlayer.Level + Conf.Instance.BotsConstant.BotsUpperLevelLimit + 1;
                var level = _levelRand.Next(minLevel, maxLevel);
                
                // Keeps the level valid for the threshold table; a player at level 1 with lower
                // limit 2 would otherwise draw from -1.
                level = Mathf.Clamp(level, 1, Conf.Instance.PlayerConstant.LevelThreshold.Length - 1);
                
                objectsInArea[(byte)galaxySlotNumber].Data.Level = (byte) level;
                objectsInArea[(byte)galaxySlotNumber].Data.TargetId = Singleton<BotsLayoutManager>.Instance.GetBotsLayout(level, areaSeed + galaxySlotNumber);
            }
        }

        /// <summary>
        /// Re-runs UpdateAreaType on every instantiated normal area that has cached data, using the
        /// area hash as the seed. Bot levels are thereby re-derived from the current player level.
        /// Areas without cached data are skipped.
        /// </summary>
        public void UpdateAllExistingBots()
        {
            Dictionary<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>> clusterObjectCache = MapRepositoryAccess.ObjectRepository.GetAllClusters();

            foreach (Guid clusterId in clusterObjectCache.Keys)
            {
                Dictionary<byte, Dictionary<byte, GalaxyObject>> clusterObject = clusterObjectCache[clusterId];
                ClusterCache clusterCache = MapRepositoryAccess.CacheRepository.GetClusterCacheById(clusterId);

                foreach (byte areaId in clusterObject.Keys)
                {
                    CommonData.TypeEnums.AreaType currentAreaType = clusterCache.GetAreaType(areaId);

                    if (currentAreaType == CommonData.TypeEnums.AreaType.Normal)
                    {
                        Dictionary<byte, NewGalaxyObjectCommon> areaData = clusterCache.GetAreaCache(areaId);
                        if (areaData == null)
                            continue;

                        Dictionary<byte, GalaxyObject> objectsInArea = clusterObject[areaId];
                        int areaHash = clusterCache.GetAreaHash(areaId);
                        UpdateAreaType(clusterId, areaId, areaHash, objectsInArea, areaData);
                    }
                }
            }
        }
    }
}
