/*
 * Caches galaxy clusters and their areas, keyed by cluster Guid or by map coordinate. Init takes
 * the home cluster ids, and InitGalaxyMap takes the full cluster list. Clusters can be marked as
 * requested. Single areas are invalidated by cluster id and area index, and the whole cache can be
 * cleared or destroyed.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using Common.MathUtils;

namespace Common.Logic.MapCache
{
    public interface IMapCacheRepository
    {
        void Init(Guid[] homeClusters);
        void InitGalaxyMap(ClusterCommon[] allClusters);
        void DestroyCache();
        void ClearCache();
        bool IsInitialized { get; }
        bool IsClusterRequested(Guid clusterId);
        void SetClusterRequestedState(Guid clusterId, bool requested);
        /// <summary>
        /// Maps an int hash code back to the cluster Guid it came from.
        /// </summary>
        Guid GetClusterIdFromHash(int guidHashCode);
        bool AddNewCluster(Guid clusterId, Guid[] adjacentClusters);
        void InvalidateAreaCache(Guid clusterId, int areaIndex);
        /// <summary>
        /// Area contents are keyed by a byte, so one area holds at most 256 distinct keys.
        /// </summary>
        Dictionary<byte, NewGalaxyObjectCommon> GetAreaCache(Guid clusterId, int areaIndex);
        ClusterCache GetClusterCacheAt(Point2 coordinate);
        /// <summary>
        /// y defaults to 0, so GetClusterCacheAt(x) reads row 0.
        /// </summary>
        ClusterCache GetClusterCacheAt(int x, int y = 0);
        ClusterCache GetClusterCacheById(Guid clusterId);
        ClusterCache[] GetAllClusterCaches();
        ClusterCache[] GetClusterCachesAt(int x, int y);
        ClusterCache[] GetClusterCachesById(Guid clusterId);
        List<int> GetPlanetIndices(int areaSeed);

        void InitAccess();
    }
}
