/*
 * Drives the running client on the galaxy map through the shared start fixture. It covers
 * browsing, searching, bookmarks, selecting and the campaign overseer. Each test goes to the map
 * and notes the logged exception count. It then acts by moving the camera or calling a manager,
 * ticks frames until a condition holds, and asserts that no exception was logged meanwhile. The
 * fixture is shared by the collection, so each test puts back what it changed in a finally block.
 * That covers camera, bookmarks, searches, selection and campaign step, followed by a few ticks so
 * the map settles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using Common.Configurations;
using Common.Constants;
using Common.Enum;
using Common.Logic;
using LpClient.GalaxyMap.GameEvent;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GalaxyMap.Manager.MapSystem;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace LpClient.Tests
{
    // The galaxy map's jobs from the shared start: browsing other areas, searching, bookmarks and selecting.
    [Collection("Start")]
    public class MapJobTests
    {
        // The player's own cluster at (0, 0) and its neighbours at (1, 0) and (0, 1).
        static readonly Guid EastCluster = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a03");
        static readonly Guid NorthCluster = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a04");

        /// <summary>
        /// Shared with the other tests of the collection, so anything left changed carries into
        /// them.
        /// </summary>
        readonly GalaxyMapStart _start;

        public MapJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void MovingTheCameraFetchesAndDrawsTheAreasAroundTheNewCentre()
        {
            _start.AtGalaxyMap();
            // Compared at the end: any exception logged while the test runs fails it.
            var exceptions = _start.Exceptions.Count;
            var camera = Camera.main.transform.position;
            try
            {
                // The far corner of each neighbour (the east one's last area of its first row, the north one's first area
                // of its last row), out of reach of the searches from the own cluster.
                var far = 2f * GalaxyMapConfig.Instance.ClusterSize_UnityUnit - 20f;
                var areas = GalaxyMapConfig.Instance.ClusterSize_AreaUnit;
                // With 5 areas a side, areas - 1 is area 4, the last of the first row; the north
                // target (4 * 5) is area 20, the first of the last row.
                Assert.True(BrowseTo(far, 20f, EastCluster, (byte)(areas - 1)), "the east cluster's area was not fetched and drawn");
                Assert.True(BrowseTo(20f, far, NorthCluster, (byte)((areas - 1) * areas)), "the north cluster's area was not fetched and drawn");
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                Camera.main.transform.position = camera;
                // Ten frames let the map redraw around the restored camera before the next test.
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
            // Collects every fetch event raised while the camera sits where no cluster lies.
            GameEvents.Events.EventDelegate<MapFetchAreasEvent> listener = e => fetches.Add(e);
            GameEvents.Events.AddListener(listener);
            try
            {
                // Far below and left of the own cluster at the origin; the camera's depth is kept.
                Camera.main.transform.position = new Vector3(-2000f, -2000f, camera.z);
                // Ninety frames give the map time to react to the move; any fetch it asked for
                // would be in the list.
                ExampleStart.Tick(90);
                Assert.Empty(fetches);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                // Removed so that later tests' fetches are not collected.
                GameEvents.Events.RemoveListener(listener);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(10);
            }
        }

        [Fact]
        public void APlayerSearchFindsTheTwoOtherPlayersNearbyAndBookmarksThem()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // As the campaign's beacon on the own planet does.
            _start.NoCampaignPlayerSuggested();
            // Activating navigation starts the search named CampaignPlayerSearch, looked up by
            // that name next.
            new GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler.CampaignPlayerBeaconHandler().ActivateNavigation();
            var search = MapSearchManager.Instance.GetSearch("CampaignPlayerSearch");
            try
            {
                // TickUntil gives false if the condition has not held within 300 frames.
                Assert.True(ExampleStart.TickUntil(() => search.IsSearchDone, 300), "the player search did not finish");
                var found = search.GetFoundTargets();
                Assert.Equal(2, found.Length);
                foreach (var target in found)
                {
                    // Each found target must sit in its area's cache as a player object that is
                    // not the own one.
                    var standing = MapManager.Instance.CacheRepository.GetClusterCacheById(target.ClusterId).GetAreaCache(target.AreaId)
                        .Values.Single(o => o.TargetId == target.TargetId);
                    Assert.Equal((byte)GalaxyObjectType.Player, standing.Type);
                    Assert.NotEqual(GameEvents.ClientCache.OwnPlayer.Id, target.TargetId);
                }
                ExampleStart.Tick(2);
                // Two frames later the found players are bookmarked as Rogue; both sides are
                // sorted, so only the sets are compared.
                Assert.Equal(found.Select(t => t.TargetId).OrderBy(id => id), GalaxyBookmarkManager.Instance.GetBooksMarksOfType(GalaxyBookmarkType.Rogue).Select(b => b.TargetId).OrderBy(id => id));
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                foreach (var target in search.GetFoundTargets())
                {
                    // Dropped from the suggestions and the search destroyed, so a later test can
                    // run it afresh.
                    PlayerSuggestionManager.RemoveCurrentTargetPlayer(target.TargetId);
                }
                MapSearchManager.Instance.DestroySearch("CampaignPlayerSearch");
                ExampleStart.Tick(2);
            }
        }

        [Fact]
        public void AnAllianceSearchFindsAnAllianceWithRoomNearbyOrEndsEmpty()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            List<MapTarget> result = null;
            // As the find-alliance panel's button does, with a callback for the result.
            MapSearchManager.Instance.StartSearch("AllianceSearch", typeof(AllianceSearch), found => result = found);
            try
            {
                Assert.True(ExampleStart.TickUntil(() => result != null, 300), "the alliance search did not finish");
                // What the map holds in the rings searched: the alliances of other alliance areas with room for a player.
                var own = GameEvents.ClientCache.OwnPlayer;
                var cluster = MapManager.Instance.CacheRepository.GetClusterCacheById(own.ClusterId);
                var size = GalaxyMapConfig.Instance.ClusterSize_AreaUnit;
                // Rebuilds the expected set from the map's cache. An area index gives column area
                // % size and row area / size. Its ring is the larger of the column and row
                // differences. For example, with size 10, own area 23 (column 3, row 2) and area
                // 45 (column 5, row 4) are two apart. An area is kept when that is below
                // AllianceSearchMaxRadius, it is an alliance area other than the own, and its
                // cache has an object under key 255. Areas whose player slots are full are left
                // out.
                var withRoom = Enumerable.Range(0, GalaxyMapConfig.Instance.NumberOfAreasInCluster)
                    .Where(area => area != own.AreaId && cluster.GetAreaType((byte)area) == AreaType.Alliance
                        && Math.Max(Math.Abs(area % size - own.AreaId % size), Math.Abs(area / size - own.AreaId / size)) < Conf.Instance.MapSearchConstant.AllianceSearchMaxRadius)
                    .Select(area => cluster.GetAreaCache(area))
                    .Where(objects => objects != null && objects.ContainsKey(255) && !AllianceOrbitCalculator.IsAlliancePlayerSlotsFull(objects))
                    .Select(objects => objects[255].TargetId)
                    .ToList();
                // At most AllianceSearchMaxResult: with 7 alliances with room and a maximum of 5,
                // five come back; with none, the result is empty.
                Assert.Equal(Math.Min(withRoom.Count, Conf.Instance.MapSearchConstant.AllianceSearchMaxResult), result.Count);
                Assert.All(result, target => Assert.Contains(target.TargetId, withRoom));
                ExampleStart.Tick(2);
                // Not sorted: the Alliance bookmarks must keep the search result's order.
                Assert.Equal(result.Select(t => t.TargetId), GalaxyBookmarkManager.Instance.GetBooksMarksOfType(GalaxyBookmarkType.Alliance).Select(b => b.TargetId));
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                MapSearchManager.Instance.DestroySearch("AllianceSearch");
                ExampleStart.Tick(2);
            }
        }

        [Fact]
        public void TwoBookmarksAreListedOneIsGoneToAndOneRemoved()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // A camera move still under way (a search's focus on what it found) ends first: a move
            // asked for while another runs waits behind it.
            CameraWrapper.Instance.CancelCurrentLerp(true);
            var camera = Camera.main.transform.position;
            // Two other players from the own cluster's cache; the test needs two.
            var others = OtherPlayersOnTheMap().Take(2).ToArray();
            var spotted = new List<Guid>();
            var bookmarks = GalaxyBookmarkManager.Instance;
            try
            {
                foreach (var other in others)
                {
                    // The callback collects each id its bookmark reports in sight.
                    bookmarks.AddGalaxyBookmark(GalaxyBookmarkType.Enemy, other.ClusterId, (byte)other.AreaId, other.TargetId, true, (id, position) => spotted.Add(id));
                }
                ExampleStart.Tick(2);
                Assert.Equal(others.Select(o => o.TargetId).OrderBy(id => id), bookmarks.GetBooksMarksOfType(GalaxyBookmarkType.Enemy).Select(b => b.TargetId).OrderBy(id => id));

                // Going to the first: the map's camera goes to its planet and its bookmark reports it in sight.
                var first = bookmarks.GetGalaxyBookmark(others[0].TargetId);
                // The key under which the target sits in its area's cache is its slot, needed to
                // find its planet's position.
                var slot = MapManager.Instance.CacheRepository.GetClusterCacheById(first.PositionData.ClusterId).GetAreaCache(first.PositionData.AreaId).Single(o => o.Value.TargetId == first.TargetId).Key;
                var planet = MapManager.Instance.AreaHandler.GetCoordinatePosition(first.PositionData.ClusterId, first.PositionData.AreaId, slot).Value;
                // The camera starts more than a unit away, so reaching the planet proves the move.
                Assert.True(Vector2.Distance(Camera.main.transform.position, planet) > 1f);
                CameraWrapper.Instance.LerpToCoordinate(first.PositionData.ClusterId, first.PositionData.AreaId, slot);
                // Within 0.01 units of the planet inside 150 frames.
                Assert.True(ExampleStart.TickUntil(() => Vector2.Distance(Camera.main.transform.position, planet) < 0.01f, 150), "the camera did not go to the bookmarked target");
                Assert.True(ExampleStart.TickUntil(() => spotted.Contains(others[0].TargetId), 30), "the bookmarked target did not come in sight");

                bookmarks.RemoveGalaxyBookmark(others[1].TargetId);
                ExampleStart.Tick(2);
                // Only the first bookmark is left once the second is removed.
                Assert.Equal(new[] { others[0].TargetId }, bookmarks.GetBooksMarksOfType(GalaxyBookmarkType.Enemy).Select(b => b.TargetId));
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                foreach (var other in others)
                {
                    // Both ids, in case the test stopped before removing them itself.
                    bookmarks.RemoveGalaxyBookmark(other.TargetId);
                }
                // The camera's moves still under way: a bookmark that came in sight on the way (the
                // soft bots search's, once its tutorial ran) queues its focus behind the move.
                CameraWrapper.Instance.CancelCurrentLerp(true);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(2);
            }
        }

        [Fact]
        public void BookmarkingATargetTwiceKeepsOneBookmark()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var other = OtherPlayersOnTheMap()[0];
            var bookmarks = GalaxyBookmarkManager.Instance;
            try
            {
                bookmarks.AddGalaxyBookmark(GalaxyBookmarkType.Enemy, other.ClusterId, (byte)other.AreaId, other.TargetId);
                // Same type, cluster, area and target again; one Enemy bookmark for the target is
                // expected.
                bookmarks.AddGalaxyBookmark(GalaxyBookmarkType.Enemy, other.ClusterId, (byte)other.AreaId, other.TargetId);
                ExampleStart.Tick(2);
                Assert.Single(bookmarks.GetBooksMarksOfType(GalaxyBookmarkType.Enemy), b => b.TargetId == other.TargetId);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                bookmarks.RemoveGalaxyBookmark(other.TargetId);
                ExampleStart.Tick(2);
            }
        }

        [Fact]
        public void SelectingTheOwnPlanetABotAndAnotherPlayerShowsEachWithItsButtons()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // The panel whose buttons and follower follow the selection.
            var actions = Object.FindObjectOfType<GalaxyObjectActions>();
            var camera = Camera.main.transform.position;
            try
            {
                var drawn = DrawnAroundTheOwnPlanet();
                Select(drawn.Own, actions);
                // The own planet shows Manage but not View.
                Assert.True(actions.ManageButton.gameObject.activeSelf);
                Assert.False(actions.ViewButton.gameObject.activeSelf);
                Select(drawn.Bot, actions);
                // A bot shows View and hides Manage.
                Assert.True(actions.ViewButton.gameObject.activeSelf);
                Assert.False(actions.ManageButton.gameObject.activeSelf);
                Select(drawn.Other, actions);
                Assert.True(actions.ViewButton.gameObject.activeSelf);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                // Clears the selection so later tests start without one.
                MapTouchHandler.Instance.CancelSelecting();
                // The camera's moves to each selection that are still under way.
                CameraWrapper.Instance.CancelCurrentLerp(true);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(2);
            }
        }

        [Fact]
        public void SelectingNothingKeepsTheSelection()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var actions = Object.FindObjectOfType<GalaxyObjectActions>();
            var camera = Camera.main.transform.position;
            try
            {
                var own = DrawnAroundTheOwnPlanet().Own;
                Select(own, actions);
                // Selecting nothing must leave the earlier selection and its buttons as they were.
                MapTouchHandler.Instance.Select(null);
                ExampleStart.Tick(2);
                Assert.Same(own, MapTouchHandler.Instance.CurrentSelectedObject);
                Assert.True(actions.ManageButton.gameObject.activeSelf);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                MapTouchHandler.Instance.CancelSelecting();
                // The camera's moves to the selection that are still under way.
                CameraWrapper.Instance.CancelCurrentLerp(true);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(2);
            }
        }

        // The campaign at its overseer step: the overseer's area, drawn anew, holds the overseer and
        // its planets, each where the map finds its slot (where a move to it takes the camera).
        [Fact]
        public void TheOverseersAreaDrawsItsPlanetsWhereTheMapFindsThem()
        {
            // Saved to be put back in finally.
            var step = GameEvents.ClientCache.OwnPlayer.CurrentCampaignStep;
            var overseerStep = Conf.Instance.CampaignConstant.Steps.Single(s => s.TargetType == Common.Constants.Campaign.Enum.CampaignTargetType.Overseer).StepId;
            // The simulated server and the client cache both move to the overseer step, so the map
            // is drawn as at that step.
            ExampleStart.Server.State.Player.CurrentCampaignStep = overseerStep;
            GameEvents.ClientCache.OwnPlayer.CurrentCampaignStep = overseerStep;
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var camera = Camera.main.transform.position;
            // The cast expects the normal area handler, which holds the finder that places the
            // overseer.
            var finder = ((GalaxyMap.Manager.MapSystem.Handler.AreaType.NormalAreaHandler)MapManager.Instance.AreaHandler.GetAreaTypeHandler(AreaType.Normal)).CampaignOverseerFinder;
            // The overseer's cluster, area and slot, as found from the own planet's position.
            var at = finder.GetTargetLocation(GameEvents.ClientCache.OwnPlayer.GalaxyPositionData);
            try
            {
                // The area must leave the map first, so the visit below draws it anew at this
                // step.
                PanAwayFrom(at.ClusterId, (byte)at.AreaId);
                BattleJobTests.InArea(at.ClusterId, (byte)at.AreaId, o => GameSystems.Campaign.CampaignCache.IsOverseer(o.Data.NewGalaxyObjectCommon));
                // Every object of the area except the one at the overseer's slot counts as a
                // planet.
                var planets = MapManager.Instance.ObjectRepository.GetArea(at.ClusterId, at.AreaId).Values.Where(o => o.Data.SlotIndex != at.Slot).ToList();
                Assert.NotEmpty(planets);
                // Each planet must stand within 0.001 units of the position the area handler gives
                // for its slot.
                Assert.All(planets, o => Assert.True(Vector2.Distance(MapManager.Instance.AreaHandler.GetCoordinatePosition(at.ClusterId, at.AreaId, o.Data.SlotIndex).Value, o.transform.position) < 0.001f, "planet " + o.Data.SlotIndex + " stands off its slot"));
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                ExampleStart.Server.State.Player.CurrentCampaignStep = step;
                GameEvents.ClientCache.OwnPlayer.CurrentCampaignStep = step;
                // The overseer's area goes from the map, to be drawn without it.
                PanAwayFrom(at.ClusterId, (byte)at.AreaId);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(10);
            }
        }

        // The campaign at its overseer step, in a galaxy of the player's cluster and, off its top right
        // corner, the east cluster, whose first area is an alliance area: the overseer of a planet on the
        // corner area is sought in both clusters and found one area away, and the step's distance stays
        // as it is for the next search, one area from the planet's home.
        [Fact]
        public void TheOverseerIsSoughtInEachNearbyClusterAtTheStepsDistance()
        {
            _start.AtGalaxyMap();
            var player = GameEvents.ClientCache.OwnPlayer;
            var step = player.CurrentCampaignStep;
            var overseer = Conf.Instance.CampaignConstant.Steps.Single(s => s.TargetType == Common.Constants.Campaign.Enum.CampaignTargetType.Overseer);
            // Saved and put back in finally, together with the step.
            var distance = overseer.OverseerTarget.Distance;
            player.CurrentCampaignStep = overseer.StepId;
            try
            {
                // A galaxy of its own, apart from the map's cache, so the map is untouched.
                var galaxy = new Common.Logic.MapCache.MapCacheRepository();
                galaxy.InitGalaxyMap(new[]
                {
                    new CommonData.EntityCommons.ClusterCommon { ClusterId = player.ClusterId, PositionX = 0, PositionY = 0 },
                    new CommonData.EntityCommons.ClusterCommon { ClusterId = EastCluster, PositionX = 1, PositionY = 1 },
                });
                // The premise: the east cluster's first area is an alliance area.
                Assert.Equal(AreaType.Alliance, galaxy.GetClusterCacheById(EastCluster).GetAreaType(0));
                var finder = new GalaxyMap.Manager.MapSystem.Utility.CampaignOverseerFinder(galaxy, player.Id);
                var areas = GalaxyMapConfig.Instance.ClusterSize_AreaUnit;
                // Areas apart in universal coordinates, the larger of the x and y differences: (4,
                // 4) and (5, 6) are two apart.
                int AreasAway(CommonData.GalaxyPositionData from, CommonData.GalaxyPositionData to)
                {
                    var a = ClusterLogic.GetUniversalCoordinateForArea(galaxy, from.ClusterId, (byte)from.AreaId);
                    var b = ClusterLogic.GetUniversalCoordinateForArea(galaxy, to.ClusterId, (byte)to.AreaId);
                    return Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
                }

                // The own cluster's last area, areas * areas - 1 (24 with 5 a side), the top right
                // corner next to the east cluster.
                var corner = new CommonData.GalaxyPositionData { ClusterId = player.ClusterId, AreaId = areas * areas - 1, Slot = 0 };
                var at = finder.GetTargetLocation(corner);
                // Found in the own cluster at exactly the step's distance from the corner.
                Assert.Equal((player.ClusterId, distance), (at.ClusterId, AreasAway(corner, at)));
                // Purged so the next call searches again instead of giving back the held location.
                finder.PurgeCachedLocation();
                var home = new CommonData.GalaxyPositionData { ClusterId = player.ClusterId, AreaId = 0, Slot = 0 };
                // From area 0 the distance is again the step's, so the first search left it as it
                // was.
                Assert.Equal(distance, AreasAway(home, finder.GetTargetLocation(home)));
            }
            finally
            {
                overseer.OverseerTarget.Distance = distance;
                player.CurrentCampaignStep = step;
            }
        }

        // Moves the map's camera ten areas east of the area and ticks until the map dropped it.
        static void PanAwayFrom(Guid clusterId, byte areaId)
        {
            var area = ClusterLogic.GetUniversalCoordinateForArea(MapManager.Instance.CacheRepository, clusterId, areaId);
            var size = GalaxyMapConfig.Instance.AreaSize_UnityUnit;
            // The centre of the area ten areas east: area (3, 2) with 100-unit areas puts the
            // camera at (1350, 250).
            Camera.main.transform.position = new Vector3((area.x + 10.5f) * size, (area.y + 0.5f) * size, Camera.main.transform.position.z);
            // Fails if the area is still drawn after 300 frames.
            Assert.True(ExampleStart.TickUntil(() => MapManager.Instance.ObjectRepository.GetArea(clusterId, areaId) == null, 300), "the area stayed on the map");
        }

        // Moves the map's camera to the own planet's area (as its gesture handler does) and waits
        // until the own planet, a bot and another player stand on the map.
        static (GalaxyObject Own, GalaxyObject Bot, GalaxyObject Other) DrawnAroundTheOwnPlanet()
        {
            var player = GameEvents.ClientCache.OwnPlayer;
            var area = ClusterLogic.GetUniversalCoordinateForArea(MapManager.Instance.CacheRepository, player.ClusterId, (byte)player.AreaId);
            var size = GalaxyMapConfig.Instance.AreaSize_UnityUnit;
            // The centre of the own area; the camera's depth is kept.
            Camera.main.transform.position = new Vector3((area.x + 0.5f) * size, (area.y + 0.5f) * size, Camera.main.transform.position.z);
            GalaxyObject own = null, bot = null, other = null;
            Assert.True(ExampleStart.TickUntil(() =>
            {
                // All drawn objects, flattened from clusters to areas to objects.
                var drawn = MapManager.Instance.ObjectRepository.GetAllClusters().Values.SelectMany(c => c.Values).SelectMany(a => a.Values).ToList();
                // Searched again on each tick; the values found on the tick that succeeds are the
                // ones returned.
                own = drawn.FirstOrDefault(o => o.Data.Type == (byte)GalaxyObjectType.Player && o.Data.TargetId == player.Id);
                bot = drawn.FirstOrDefault(o => o.Data.Type == (byte)GalaxyObjectType.Bots);
                other = drawn.FirstOrDefault(o => o.Data.Type == (byte)GalaxyObjectType.Player && o.Data.TargetId != player.Id);
                return own != null && bot != null && other != null;
            }, 150), "the own planet, a bot and another player are not drawn");
            return (own, bot, other);
        }

        // Selects the object as a tap on it does; the selection's buttons follow it.
        static void Select(GalaxyObject target, GalaxyObjectActions actions)
        {
            MapTouchHandler.Instance.Select(target.transform);
            ExampleStart.Tick(2);
            Assert.Same(target, MapTouchHandler.Instance.CurrentSelectedObject);
            // The panel's follower must stand on the selected object.
            Assert.Equal(target.transform.position, actions.Follower.transform.position);
        }

        // The other players that the map's cache holds in the own cluster.
        static MapTarget[] OtherPlayersOnTheMap()
        {
            var own = GameEvents.ClientCache.OwnPlayer;
            var cluster = MapManager.Instance.CacheRepository.GetClusterCacheById(own.ClusterId);
            // Areas without a cache are skipped; each other player becomes a target in the own
            // cluster.
            return Enumerable.Range(0, GalaxyMapConfig.Instance.NumberOfAreasInCluster).Where(area => cluster.GetAreaCache(area) != null)
                .SelectMany(area => cluster.GetAreaCache(area).Values
                    .Where(o => o.Type == (byte)GalaxyObjectType.Player && o.TargetId != own.Id)
                    .Select(o => new MapTarget(own.ClusterId, area, o.TargetId)))
                .ToArray();
        }

        // Moves the map's camera as its gesture handler does and ticks until the area's objects came
        // from the server and stand on the map.
        static bool BrowseTo(float x, float y, Guid clusterId, byte areaId)
        {
            // Not held yet, so that only this move brings it.
            MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId).ClearAreaCache(areaId);
            Camera.main.transform.position = new Vector3(x, y, Camera.main.transform.position.z);
            // True only once the area's cache is filled and its objects are drawn, within 150
            // frames.
            return ExampleStart.TickUntil(() => MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId).GetAreaCache(areaId) != null
                && MapManager.Instance.ObjectRepository.GetArea(clusterId, areaId) != null, 150);
        }
    }
}
