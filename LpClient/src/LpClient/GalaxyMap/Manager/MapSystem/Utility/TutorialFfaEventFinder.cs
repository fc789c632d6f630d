/*
 * Finds a Tutorial_FFA area near the player and returns slot 0 in it. It uses the same loop that
 * draws clusters without replacement, seeded only by the player id hash. If no such area lies
 * within _searchRange, the range grows by two and Find calls itself again. Unlike the campaign
 * finder, the wider range is never reset. GetEventId builds a Guid from the same seed, so a given
 * player always gets the same id.
 */
using System;
using System.Linq;
using Common.Configurations;
using Common.Constants;
using Common.Constants.Campaign;
using Common.Logic;
using Common.MathUtils;
using Common.Utilities;
using Common.Logic.MapCache;
using CommonData;
using CommonData.TypeEnums;

namespace LpClient.GalaxyMap.Manager.MapSystem.Utility
{
	public class TutorialFfaEventFinder : FakeTargetFinder
	{
	    /// <summary>
	    /// Starts at 4 and only ever grows, by 2 per failed search, so it stays widened for later
	    /// searches.
	    /// </summary>
	    private int _searchRange;

		public TutorialFfaEventFinder(IMapCacheRepository mapCacheRepository, Guid playerId) : base(mapCacheRepository, playerId)
		{
		    _searchRange = 4;
		}

        protected override GalaxyPositionData Find(GalaxyPositionData playersCurrentLocation)
        {
            ClusterCache foundCluster;
            RandomGenerator randomGenerator = new RandomGenerator();
            randomGenerator.Initialize(CommonMathUtils.GetHashInt(PlayerId));

            var idsAroundPlayer = ClusterLogic.GetIdsForAreasOfDistance(MapCacheRepository, playersCurrentLocation.ClusterId, (byte)playersCurrentLocation.AreaId, _searchRange);
            var sortedClusterIds = idsAroundPlayer.Keys.ToList();
            byte[] sortedFfaEventAreaIds;
            Guid foundClusterId;
            // Draws clusters without replacement until one holds a Tutorial_FFA area or none is
            // left.
            do
            {
                int nextClusterIndex = randomGenerator.GetNext(0, sortedClusterIds.Count);
                foundClusterId = sortedClusterIds[nextClusterIndex];
                sortedClusterIds.RemoveAt(nextClusterIndex);

                foundCluster = MapCacheRepository.GetClusterCacheById(foundClusterId);
                var nearbyClusterAreaIds = idsAroundPlayer[foundClusterId];
                sortedFfaEventAreaIds = nearbyClusterAreaIds
                    .Where(areaId => foundCluster.GetAreaType(areaId) == AreaType.Tutorial_FFA)
                    .ToArray();
            } while (sortedClusterIds.Count > 0 && sortedFfaEventAreaIds.Length == 0);

            // For example, a failure at range 4 retries at 6, and a failure there retries at 8.
            if (sortedFfaEventAreaIds.Length == 0)
            {
                _searchRange += 2;
                return Find(playersCurrentLocation);
            }
            int nextAreaIndex = randomGenerator.GetNext(0, sortedFfaEventAreaIds.Length);
            byte randomAreaId = sortedFfaEventAreaIds[nextAreaIndex];

            var positionData = new GalaxyPositionData
            {
                ClusterId = foundClusterId,
                AreaId = randomAreaId,
                Slot = 0
            };
            return positionData;
        }

        /// <summary>
        /// The location argument is not read. The id depends only on PlayerId through the seeded
        /// generator.
        /// </summary>
        public Guid GetEventId(GalaxyPositionData playersCurrentLocation)
        {
            RandomGenerator randomGenerator = new RandomGenerator();
            randomGenerator.Initialize(CommonMathUtils.GetHashInt(PlayerId));
            // The Guid(byte[]) constructor requires exactly 16 bytes.
            byte[] guidBytes = new byte[16];
            randomGenerator.GetNextBytes(guidBytes);
            Guid bossGuid = new Guid(guidBytes);
            return bossGuid;
        }

    }
}
