/*
 * Base for finders that compute a target location through the subclass's Find. GetTargetLocation
 * runs Find once and returns the stored result until PurgeCachedLocation clears it.
 */
using System;
using Common.Logic.MapCache;
using CommonData;

namespace LpClient.GalaxyMap.Manager.MapSystem.Utility
{
    public abstract class FakeTargetFinder
    {
        protected readonly IMapCacheRepository MapCacheRepository;
        protected readonly Guid PlayerId;
        protected GalaxyPositionData CurrentTargetLocation;

        protected FakeTargetFinder(IMapCacheRepository mapCacheRepository, Guid playerId)
        {
            MapCacheRepository = mapCacheRepository;
            PlayerId = playerId;
        }

        public void PurgeCachedLocation()
        {
            CurrentTargetLocation = null;
        }

        /// <summary>
        /// playersCurrentLocation matters only on the first call after a purge. Later calls return
        /// the cached location wherever the player is.
        /// </summary>
        public GalaxyPositionData GetTargetLocation(GalaxyPositionData playersCurrentLocation)
        {
            if (CurrentTargetLocation == null)
            {
                CurrentTargetLocation = Find(playersCurrentLocation);
            }
            return CurrentTargetLocation;
        }

        protected abstract GalaxyPositionData Find(GalaxyPositionData playersCurrentLocation);
    }
}
