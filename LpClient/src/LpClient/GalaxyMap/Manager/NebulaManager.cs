/*
 * Spawns pooled nebula objects over map clusters and recycles them as the view moves.
 * InstantiateNebulaObjects skips clusters that already have an entry. For each new cluster it
 * reseeds one shared generator from the cluster id hash, so the cluster gets the same count and
 * layout every time it is rebuilt. RecycleNebulaObjects returns the nebulas of clusters 3 or more
 * away from the current cluster coordinate, and RecycleAllNebulaObjects returns all of them. Awake
 * creates the dictionary that both paths use.
 */
using Common.Constants;
using Common.MathUtils;
using LpClient.GalaxyMap.Objects;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = Common.MathUtils.Random;

namespace LpClient.GalaxyMap.Manager
{
    public class NebulaManager : MonoBehaviour
    {
        private static NebulaManager _instance;

        /// <summary>
        /// Lazily looks up the scene instance with FindObjectOfType. It stays null if none exists.
        /// </summary>
        public static NebulaManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<NebulaManager>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Reads the current configuration on every access.
        /// </summary>
        private GalaxyMapConstant gmConstant { get { return Conf.Instance.GalaxyMapConstant; } }
        public int minNebula = 5;
        public int maxNebula = 10;
        public float clusterPadding;
        public int minPositionZ;
        public int maxPositionZ = 100;
        public Dictionary<Guid, List<NebulaObject>> nebulaObjectsDictionary;

        private readonly Random _clusterRand = new Random();

        private void Awake()
        {
            nebulaObjectsDictionary = new Dictionary<Guid, List<NebulaObject>>();
        }

        public void InstantiateNebulaObjects(ClusterCache[] clusters)
        {
            if (clusters == null)
            {
                return;
            }
            foreach (var cluster in clusters)
            {
                if (cluster == null)
                {
                    continue;
                }
                List<NebulaObject> nebulaObjects;
                nebulaObjectsDictionary.TryGetValue(cluster.ClusterId, out nebulaObjects);
                // A cluster that already has an entry is skipped, so repeated calls never
                // duplicate its nebulas.
                if (nebulaObjects != null)
                {
                    continue;
                }
                nebulaObjects = new List<NebulaObject>();
                // The list is registered before spawning, so the recycle methods return every
                // nebula added to it below.
                nebulaObjectsDictionary.Add(cluster.ClusterId, nebulaObjects);

                int clusterHash = CommonMathUtils.GetHashInt(cluster.ClusterId) ;
                // Reseeding per cluster makes the count and every position depend only on the
                // cluster id.
                _clusterRand.Initialize(clusterHash);

                // Horizontal cluster extent is ClusterSize_SlotUnit times GridSize_UnityUnit
                // halved, and vertical extent is the same product divided by three, each inset by
                // clusterPadding. With size 12, grid 10, x = 1 and padding 5, x runs from 65 to
                // 115.
                var bottomLeftX = cluster.Coordinate.x * gmConstant.ClusterSize_SlotUnit * gmConstant.GridSize_UnityUnit / 2 + clusterPadding;
                var bottomLeftY = cluster.Coordinate.y * gmConstant.ClusterSize_SlotUnit * gmConstant.GridSize_UnityUnit / 3 + clusterPadding;
                Vector2 bottomLeft = new Vector2(bottomLeftX, bottomLeftY);

                var topRightX = (cluster.Coordinate.x + 1) * gmConstant.ClusterSize_SlotUnit * gmConstant.GridSize_UnityUnit / 2 - clusterPadding;
                var topRightY = (cluster.Coordinate.y + 1) * gmConstant.ClusterSize_SlotUnit * gmConstant.GridSize_UnityUnit / 3 - clusterPadding;
                Vector2 topRight = new Vector2(topRightX, topRightY);

                var randomNebulaNumber = _clusterRand.Next(minNebula, maxNebula);
                for (int i = 0; i < randomNebulaNumber; i++)
                {
                    // The bounds are truncated to int before drawing, so nebulas land on whole
                    // units.
                    var randomPosition = new Vector3(_clusterRand.Next((int)bottomLeft.x, (int)topRight.x), _clusterRand.Next((int)bottomLeft.y, (int)topRight.y), _clusterRand.Next(minPositionZ, maxPositionZ));
                    var newNebula = SingletonMonoBehaviourSimple<Utility.Pooling.PrefabPoolManager>.Instance.SpawnType<NebulaObject>();
                    newNebula.transform.position = randomPosition;
                    // With worldPositionStays false, the position set above becomes the nebula's
                    // local position under this manager.
                    newNebula.transform.SetParent(transform, false);
                    // The seed differs for each nebula within a cluster (clusterHash, clusterHash
                    // + 1, and so on) and repeats across rebuilds of that cluster.
                    newNebula.Seed = clusterHash + i;
                    nebulaObjects.Add(newNebula);
                }
            }
        }

        public void RecycleNebulaObjects()
        {
            var currentCoordinate = SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.GetCurrentClusterCoordinate();
            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException.
            List<Guid> removeList = new List<Guid>();
            foreach (var pair in nebulaObjectsDictionary)
            {
                var cluster = Manager.MapSystem.MapManager.Instance.CacheRepository.GetClusterCacheById(pair.Key);
                var distance = Point2.Distance(currentCoordinate, cluster.Coordinate);
                if (distance >= 3)
                {
                    removeList.Add(pair.Key);
                }
            }

            foreach (var key in removeList)
            {
                foreach (var nebulaObject in nebulaObjectsDictionary[key])
                {
                    nebulaObject.Recycle();
                }
                nebulaObjectsDictionary.Remove(key);
            }
        }

        public void RecycleAllNebulaObjects()
        {
            foreach (var pair in nebulaObjectsDictionary)
            {
                foreach (var nebulaObject in pair.Value)
                {
                    nebulaObject.Recycle();
                }
            }
            // Cleared after the loop so the enumeration above is not invalidated.
            nebulaObjectsDictionary.Clear();
        }
    }
}
