/*
 * Picks a position for the current campaign step's overseer: a random Normal area within the
 * step's distance of the player, and a random free slot in that area. The generator is seeded with
 * the player id hash plus the step id, so the same player, step and map data yield the same pick.
 * When no cluster in range has a Normal area, _extraDistance grows and Find calls itself again.
 * _extraDistance returns to zero once a pick succeeds. The base class caches whatever Find
 * returns.
 */
using LpClient.GameSystems.Campaign;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants.Campaign;
using Common.Utilities;
using Common.MathUtils;
using Common.Configurations;
using Common.Logic;
using CommonData;
using CommonData.TypeEnums;
using Common.Logic.MapCache;

namespace LpClient.GalaxyMap.Manager.MapSystem.Utility
{
    public class CampaignOverseerFinder : FakeTargetFinder
    {
        /// <summary>
        /// Added to OverseerTarget.Distance. It is nonzero only while a search is widening after
        /// failed attempts.
        /// </summary>
        private int _extraDistance;

        public CampaignOverseerFinder(IMapCacheRepository mapCacheRepository, Guid playerId) : base(mapCacheRepository, playerId) { }

        protected override GalaxyPositionData Find(GalaxyPositionData playersCurrentLocation)
        {
            ClusterCache foundCluster;
            CampaignStepConstant currentStepConstant = CampaignCache.CurrentCampaignStepConstant;
            RandomGenerator randomGenerator = new RandomGenerator();
            // Each recursive retry reseeds with the same value, so the draws repeat while the
            // candidate clusters differ at the larger distance.
            randomGenerator.Initialize(CommonMathUtils.GetHashInt(PlayerId) + currentStepConstant.StepId);

            // Used below as a map from cluster id to the area ids of that cluster within the
            // search distance.
            var idsAroundPlayer = ClusterLogic.GetIdsForAreasOfDistance(MapCacheRepository, playersCurrentLocation.ClusterId, (byte)playersCurrentLocation.AreaId, currentStepConstant.OverseerTarget.Distance + _extraDistance);
            var sortedClusterIds = idsAroundPlayer.Keys.ToList();
            byte[] sortedCampaignableAreaIds;
            Guid foundClusterId;
            // Draws clusters without replacement until one holds a Regular area or none is left.
            do
            {
                int nextClusterIndex = randomGenerator.GetNext(0, sortedClusterIds.Count);
                foundClusterId = sortedClusterIds[nextClusterIndex];
                // Removing each drawn index means no cluster is checked twice.
                sortedClusterIds.RemoveAt(nextClusterIndex);

                foundCluster = MapCacheRepository.GetClusterCacheById(foundClusterId);
                var nearbyClusterAreaIds = idsAroundPlayer[foundClusterId];
                sortedCampaignableAreaIds = nearbyClusterAreaIds
                    .Where(areaId => foundCluster.GetAreaType(areaId) == AreaType.Normal)
                    .ToArray();
            } while (sortedClusterIds.Count > 0 && sortedCampaignableAreaIds.Length == 0);

            // No Regular area was found, so the search widens by one and searches again with a new
            // generator. The step constant keeps its distance, and the next search starts from it.
            if (sortedCampaignableAreaIds.Length == 0)
            {
                _extraDistance++;
                return Find(playersCurrentLocation);
            }
            // Resetting means the next search, for example after the cached location is purged,
            // starts from the step's own distance.
            _extraDistance = 0;
            int nextAreaIndex = randomGenerator.GetNext(0, sortedCampaignableAreaIds.Length);
            byte randomAreaId = sortedCampaignableAreaIds[nextAreaIndex];

            int areaHash = foundCluster.GetAreaHash(randomAreaId);
            // Slot indices already taken in the chosen area, looked up through the area's hash.
            List<int> usedIndexes = MapCacheRepository.GetPlanetIndices(areaHash);
            List<int> freeIndexes = new List<int>();
            // Collects every slot not in use. With 10 slots and used {0, 3}, freeIndexes becomes
            // {1, 2, 4, 5, 6, 7, 8, 9}, which is 8 entries.
            for (int i = 0; i < GalaxyMapConfig.Instance.NumberOfSlotsInArea; i++)
            {
                if (!usedIndexes.Contains(i))
                {
                    freeIndexes.Add(i);
                }
            }
            // The third draw from the same seeded generator, after the cluster and area draws.
            int nextSlotIndex = randomGenerator.GetNext(0, freeIndexes.Count);
            int randomFreeSlotId = freeIndexes[nextSlotIndex];

            var positionData = new GalaxyPositionData
            {
                ClusterId = foundClusterId,
                AreaId = randomAreaId,
                Slot = randomFreeSlotId
            };
            return positionData;
        }
    }
}
