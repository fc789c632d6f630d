/*
 * Keeps a client-side cache of map clusters on an integer grid. Each cluster is indexed by id and
 * by coordinate, and also has a requested flag and an int hash. Init places a home cluster at the
 * origin with up to eight neighbours, InitGalaxyMap loads a full list, and AddNewCluster grows the
 * grid around a known cluster. The public getters call TryInitialize on the cluster they return.
 * The first time per cluster, they also queue its eight neighbour coordinates for a background
 * worker thread that initializes them. The worker and the inserts share the coordinate table under
 * _tableLock and the queue under _queueLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.MathUtils;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Common.Logic.MapCache {
    public class MapCacheRepository : IMapCacheRepository {
        /// <summary>
        /// Each ClusterCache object is stored twice, here by id and in _clusterCoordinateTable by
        /// position; InsertClusterAt fills both together.
        /// </summary>
        private Dictionary<Guid, ClusterCache> _clusterIdTable;
        private Dictionary<Point2, ClusterCache> _clusterCoordinateTable;
        /// <summary>
        /// Requested flag per cluster id; InsertClusterAt starts every entry at false, and Init and
        /// InitGalaxyMap then set their loaded clusters to true.
        /// </summary>
        private Dictionary<Guid, bool> _requestedClustersTable;
        /// <summary>
        /// Maps CommonMathUtils.GetHashInt of each inserted id back to the id, for
        /// GetClusterIdFromHash.
        /// </summary>
        private Dictionary<int, Guid> _hashTable;
        private Dictionary<int, List<int>> _planetIndicesDictionary;
        private ClusterLogicInstance _clusterLogic;
        /// <summary>
        /// Number of neighbours in the 3x3 block around a cluster; direction i is resolved by
        /// Point2.GetRelativeCoordinate(i).
        /// </summary>
        private const int AdjacentCount = 8;

        /// <summary>
        /// Worker started by GraduallyInitializeSurroundingClusters; its loop never exits, so it
        /// runs until the process ends.
        /// </summary>
        private Thread _backgroundThread;

        private readonly object _queueLock = new object();

        private readonly object _tableLock = new object();

        private readonly Queue<Point2> _initQueue = new Queue<Point2>(1024);

        public MapCacheRepository() {

        }

        /// <summary>
        /// Creates new tables and a new ClusterLogicInstance, dropping any earlier cache.
        /// homeClusters needs at least nine entries: index 0 is the home cluster, placed at the
        /// origin, and index i + 1 is the neighbour in direction i. Empty entries are skipped by
        /// InsertClusterAt.
        /// </summary>
        public void Init(Guid[] homeClusters) {

            // Create data structures
            _clusterIdTable = new Dictionary<Guid, ClusterCache>();
            _clusterCoordinateTable = new Dictionary<Point2, ClusterCache>();
            _requestedClustersTable = new Dictionary<Guid, bool>();
            _hashTable = new Dictionary<int, Guid>();
            _planetIndicesDictionary = new Dictionary<int, List<int>>();
            _clusterLogic = new ClusterLogicInstance();

            // The first Guid is home cluster id, the rest are adjacent Guids
            // Insert home cluster
            InsertClusterAt(homeClusters[0], Point2.zero);
            // Set after the insert because InsertClusterAt adds the requested entry with Add,
            // which would throw on an existing key; this overwrites its false with true.
            _requestedClustersTable[homeClusters[0]] = true;

            // Try to insert adjacent clusters. They may be Guid.Empty, if null
            for (int i = 0; i < AdjacentCount; i++) {
                var relativeCoordinate = Point2.zero.GetRelativeCoordinate(i);
                InsertClusterAt(homeClusters[i + 1], relativeCoordinate);
            }
        }

        /// <summary>
        /// Like Init, but loads every cluster at its stored position and marks each one requested.
        /// A repeated id or position makes Dictionary.Add in InsertClusterAt throw.
        /// </summary>
        public void InitGalaxyMap(ClusterCommon[] allClusters) {
            // Create data structures
            _clusterIdTable = new Dictionary<Guid, ClusterCache>();
            _clusterCoordinateTable = new Dictionary<Point2, ClusterCache>();
            _requestedClustersTable = new Dictionary<Guid, bool>();
            _hashTable = new Dictionary<int, Guid>();
            _planetIndicesDictionary = new Dictionary<int, List<int>>();
            _clusterLogic = new ClusterLogicInstance();

            foreach (var cluster in allClusters) {
                InsertClusterAt(cluster.ClusterId, cluster.PositionX, cluster.PositionY);
                _requestedClustersTable[cluster.ClusterId] = true;
            }


        }

        /// <summary>
        /// Drops all tables, so IsInitialized turns false and the getters return null. The worker
        /// thread keeps running but finds a null coordinate table and skips its lookups.
        /// </summary>
        public void DestroyCache() {
            _clusterIdTable = null;
            _clusterCoordinateTable = null;
            _requestedClustersTable = null;
            _hashTable = null;
            _planetIndicesDictionary = null;
            _clusterLogic = null;
        }

        /// <summary>
        /// Unlike DestroyCache, keeps the tables and clusters and only asks each ClusterCache to
        /// clear its own contents; does nothing when not initialized.
        /// </summary>
        public void ClearCache() {
            if(_clusterIdTable != null)
            foreach (var cc in _clusterIdTable.Values) {
                cc.ClearCache();
            }
        }

        public bool IsInitialized { get { return _clusterIdTable != null; } }

        public bool IsClusterRequested(Guid clusterId) {
            bool requested;
            // TryGetValue leaves false for an unknown id, so clusters never inserted read as not
            // requested.
            _requestedClustersTable.TryGetValue(clusterId, out requested);
            return requested;
        }

        public void SetClusterRequestedState(Guid clusterId, bool requested) {
            _requestedClustersTable[clusterId] = requested;
        }

        public Guid GetClusterIdFromHash(int guidHashCode) {
            // Throws exception if no matching hash found. This is intentional
            // and should NEVER happen.
            lock (_tableLock) {
                return _hashTable[guidHashCode];
            }
        }

        /// <summary>
        /// Returns false when clusterId is not loaded. Otherwise adjacentClusters is read as eight
        /// ids, entry i being the neighbour in direction i. Empty ids and positions that already
        /// hold a cluster are left alone. Neighbours found by the lookup also get TryInitialize and
        /// their own surroundings queued.
        /// </summary>
        public bool AddNewCluster(Guid clusterId, Guid[] adjacentClusters) {

            var newCluster = GetClusterCacheById(clusterId);
            if (newCluster == null) {
                return false;
            }

            var coordinate = newCluster.Coordinate;

            for (int i = 0; i < AdjacentCount; i++) {
                if(adjacentClusters[i] == Guid.Empty) {
                    continue;
                }

                var relativeCoordinate = coordinate.GetRelativeCoordinate(i);

                // newCluster is reused here to hold the neighbour at this position, not the
                // cluster looked up above.
                newCluster = GetClusterCacheAt(relativeCoordinate);
                if (newCluster == null) {
                    InsertClusterAt(adjacentClusters[i], relativeCoordinate);
                }
            }

            return true;
        }

        public void InvalidateAreaCache(Guid clusterId, int areaIndex) {
            ClusterCache cluster = GetClusterCacheById(clusterId);
            // The id must be loaded; otherwise cluster is null and this call throws. The byte cast
            // wraps in the default unchecked context, so area index 256 becomes 0.
            cluster.SetAreaRequestedState((byte) areaIndex, false);
        }

        /// <summary>
        /// Returns null when the repository is not initialized or the id is unknown; otherwise
        /// returns the cluster's own area dictionary for that index.
        /// </summary>
        public Dictionary<byte, NewGalaxyObjectCommon> GetAreaCache(Guid clusterId, int areaIndex) {
            ClusterCache cluster = GetClusterCacheById(clusterId);
            if(cluster == null) {
                return null;
            }

            var areaObjects = cluster.GetAreaCache(areaIndex);

            return areaObjects;
        }

        public ClusterCache GetClusterCacheAt(Point2 coordinate) {
            return GetClusterCacheAt(coordinate.x, coordinate.y);
        }

        /// <summary>
        /// y defaults to 0, so a single x addresses a cell on row 0. A found cluster is lazily
        /// initialized, and on its first lookup only its eight neighbours are queued for the
        /// worker.
        /// </summary>
        public ClusterCache GetClusterCacheAt(int x, int y = 0) {
            if (!IsInitialized) {
                return null;
            }
            ClusterCache clusterCache;
            _clusterCoordinateTable.TryGetValue(new Point2(x, y), out clusterCache);

            if (clusterCache != null) {
                clusterCache.TryInitialize();
                // The flag is set before queueing, so each cluster queues its surroundings at most
                // once however often it is fetched.
                if (!clusterCache.TriedToInitializeSurrounding) {
                    clusterCache.TriedToInitializeSurrounding = true;
                    GraduallyInitializeSurroundingClusters(clusterCache.Coordinate);
                }
            }
            return clusterCache;
        }

        /// <summary>
        /// Same lazy initialization and one-time neighbour queueing as GetClusterCacheAt, keyed by
        /// id instead of position.
        /// </summary>
        public ClusterCache GetClusterCacheById(Guid clusterId) {
            if (!IsInitialized) {
                return null;
            }
            ClusterCache clusterCache;
            _clusterIdTable.TryGetValue(clusterId, out clusterCache);

            if (clusterCache != null) {
                clusterCache.TryInitialize();
                if (!clusterCache.TriedToInitializeSurrounding) {
                    // Mark done so that only this cluster only gradually initializes others.
                    // This is to avoid GraduallyInitializeSurroundingClusters() from calling for
                    // clusters it is already calling for.
                    clusterCache.TriedToInitializeSurrounding = true;
                    GraduallyInitializeSurroundingClusters(clusterCache.Coordinate);
                }
            }

            return clusterCache;
        }

        /// <summary>
        /// The lock guards getting the reference. Enqueue and Dequeue also take _queueLock, on both
        /// the caller's thread and the worker.
        /// </summary>
        private Queue<Point2> InitQueue {
            get {
                lock (_queueLock) {
                    return _initQueue;
                }
            }
        }

        /// <summary>
        /// Queues the eight neighbour coordinates of the centre, whether or not a cluster exists
        /// there, and starts the worker if needed. The worker calls TryInitialize directly rather
        /// than through the getters. Initialized neighbours therefore do not queue their own
        /// neighbours, and the spread stops after one ring.
        /// </summary>
        private void GraduallyInitializeSurroundingClusters(Point2 centerClusterCoordinate) {
            
            // Begin by queueing clusters this cluster is calling for.
            for (int i = 0; i < AdjacentCount; i++) {
                var relativeCoordinate = centerClusterCoordinate.GetRelativeCoordinate(i);
                // _queueLock is taken here and again inside the InitQueue getter; Monitor locks
                // are reentrant on the same thread, so this nests without blocking.
                lock (_queueLock) {
                    InitQueue.Enqueue(relativeCoordinate);
                }
            }
            
            // A thread that has finished is replaced with a new one; a live thread picks up the
            // new items on its next pass.
            if (_backgroundThread == null || !_backgroundThread.IsAlive) {
                // Thread does not exist or has been aborted => Start thread
                _backgroundThread = new Thread(() => {
                    // Outer loop never ends: drain the queue, then sleep 100 ms and poll again.
                    while (true) {
                        while (true) {
                            Point2 c;
                            // Each dequeue holds the lock for one item only, so callers can keep
                            // enqueuing while the worker processes.
                            lock (_queueLock) {
                                if (_initQueue.Count == 0) {
                                    break;
                                }
                                c = _initQueue.Dequeue();
                            }
                            ClusterCache clusterCache = null;
                            // The worker reads the coordinate table under _tableLock, which
                            // inserts also take.
                            lock (_tableLock) {
                                // Copying the reference under the lock and checking it for null
                                // lets the loop survive DestroyCache nulling the table.
                                var table = _clusterCoordinateTable;
                                if (table != null) {
                                    table.TryGetValue(c, out clusterCache);
                                }
                            }
            
                            if (clusterCache != null) {
                                // Called outside both locks, so initialization does not hold up
                                // inserts or enqueues.
                                clusterCache.TryInitialize();
                            }
                        }
                        // No additional items are in the queue, thread goes to sleep.
                        Thread.Sleep(100);
                    }
                });
                // Background status keeps this endless loop from holding the process open at exit.
                _backgroundThread.IsBackground = true;
                _backgroundThread.Start();
            }
        }

        /// <summary>
        /// Returns clusters in a 3x3 matrix around the cluster with given coordinates.
        /// If a cluster does not exist, returned value will be null.
        /// </summary>
        public ClusterCache[] GetClusterCachesAt(int x, int y) {
            if (!IsInitialized) {
                return null;
            }

            // Index 0 is the centre and index i + 1 the neighbour in direction i, the same layout
            // Init expects for homeClusters. Every found cluster is fetched through
            // GetClusterCacheAt, so each one also initializes and queues its own surroundings.
            ClusterCache[] caches = new ClusterCache[9];
            caches[0] = GetClusterCacheAt(x, y);

            Point2 currCoordinate = new Point2(x, y);

            // Try to insert adjacent clusters. If the cluster does not exist
            // its entry is null.
            for (int i = 0; i < AdjacentCount; i++) {
                var relativeCoordinate = currCoordinate.GetRelativeCoordinate(i);
                caches[i + 1] = GetClusterCacheAt(relativeCoordinate);
            }

            return caches;
        }

        public ClusterCache[] GetClusterCachesById(Guid clusterId) {
            if (!IsInitialized) {
                return null;
            }
            // The id must be loaded; an unknown id gives a null cluster here and the property
            // access throws.
            var coordinate = GetClusterCacheById(clusterId).Coordinate;
            return GetClusterCachesAt(coordinate.x, coordinate.y);
        }

        /// <summary>
        /// Gets planet indices at specified seed
        /// </summary>
        public List<int> GetPlanetIndices(int areaSeed) {
            // Computed once per seed by ClusterLogicInstance; later calls return the same stored
            // List instance, so a caller changing it changes the cache. Init and InitGalaxyMap
            // discard the memo.
            if (!_planetIndicesDictionary.ContainsKey(areaSeed)) {
                _planetIndicesDictionary.Add(areaSeed, _clusterLogic.GetPlanetsIndices(areaSeed));
            }
            return _planetIndicesDictionary[areaSeed];
        }

        public void InitAccess() {
        }

        /// <summary>
        /// Registers a new ClusterCache under its id, coordinate and hash, with requested set to
        /// false. Dictionary.Add throws on a repeated id, a taken coordinate, or two ids that give
        /// the same hash int.
        /// </summary>
        private void InsertClusterAt(Guid newClusterId, int x, int y) {
            if (newClusterId == Guid.Empty) {
                // Simple return on Empty. This method is not required
                // to check for being NULL
                return;
            }

            Point2 coordinate = new Point2(x, y);
            ClusterCache cluster = new ClusterCache(newClusterId, coordinate);
            _clusterIdTable.Add(newClusterId, cluster);
            // The coordinate and hash tables are written under _tableLock, because the worker
            // reads the coordinate table and GetClusterIdFromHash reads the hash table under the
            // same lock.
            lock (_tableLock) {
                _clusterCoordinateTable.Add(coordinate, cluster);
            }
            _requestedClustersTable.Add(newClusterId, false);
            lock (_tableLock) {
                _hashTable.Add(CommonMathUtils.GetHashInt(newClusterId), newClusterId);
            }
        }

        private void InsertClusterAt(Guid newClusterId, Point2 coordinate) {
            InsertClusterAt(newClusterId, coordinate.x, coordinate.y);
        }

        public ClusterCache[] GetAllClusterCaches()
        {
            // Returns a new array of the caches as they stand; later inserts don't show up in it.
            return _clusterIdTable.Values.ToArray();
        }
    }
}
