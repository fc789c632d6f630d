using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The galaxy map's jobs from the shared start: browsing other areas, searching, bookmarks and selecting.
    [Collection("Start")]
    public class MapJobTests
    {
        // The player's own cluster at (0, 0) and its neighbours at (1, 0) and (0, 1), of 8 x 8 areas of 40 units.
        static readonly Guid EastCluster = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a03");
        static readonly Guid NorthCluster = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a04");

        readonly GalaxyMapStart _start;

        public MapJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void MovingTheCameraFetchesAndDrawsTheAreasAroundTheNewCentre()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var camera = Camera.main.transform.position;
            try
            {
                // The middle of each neighbour (its area 27, at area (3, 3)).
                Assert.True(BrowseTo(460f, 140f, EastCluster, 27), "the east cluster's area was not fetched and drawn");
                Assert.True(BrowseTo(140f, 460f, NorthCluster, 27), "the north cluster's area was not fetched and drawn");
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                Camera.main.transform.position = camera;
                ExampleStart.Tick(10);
            }
        }

        [Fact]
        public void MovingTheCameraWhereNoClusterLiesFetchesNothing()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var camera = Camera.main.transform.position;
            var fetches = new List<MapFetchAreasEvent>();
            GameEvents.Events.EventDelegate<MapFetchAreasEvent> listener = e => fetches.Add(e);
            GameEvents.Events.AddListener(listener);
            try
            {
                Camera.main.transform.position = new Vector3(-2000f, -2000f, camera.z);
                ExampleStart.Tick(90);
                Assert.Empty(fetches);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                GameEvents.Events.RemoveListener(listener);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(10);
            }
        }

        // Moves the map's camera as its gesture handler does and ticks until the area's objects came
        // from the server and stand on the map.
        static bool BrowseTo(float x, float y, Guid clusterId, byte areaId)
        {
            Assert.Null(MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId).GetAreaCache(areaId));
            Camera.main.transform.position = new Vector3(x, y, Camera.main.transform.position.z);
            return ExampleStart.TickUntil(() => MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId).GetAreaCache(areaId) != null
                && MapManager.Instance.ObjectRepository.GetArea(clusterId, areaId) != null, 150);
        }
    }
}
