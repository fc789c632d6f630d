/*
 * Sets a small galaxy map configuration and tests map logic against it. The tests cover a
 * ClusterCache's reserved areas, which must come out the same for the same id, and ClusterLogic's
 * ring of neighbouring areas across cluster borders, read through a proxy repository. They also
 * cover rating a target by level difference, and building placement, overlap, border and
 * build-radius checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Constants;
using Common.Logic;
using Common.Logic.MapCache;
using Common.MathUtils;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Conf")]
    public class GalaxyMapTests
    {
        // Holds clusters by id and grid position, as the map's cache repository does once filled.
        public class Clusters : DispatchProxy
        {
            public ClusterCache[] All;

            /// <summary>
            /// GetClusterCacheById looks up by Guid; any other call is taken as a lookup by grid
            /// position.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == "GetClusterCacheById") return All.FirstOrDefault(c => c.ClusterId == (Guid) args[0]);
                // A position can arrive either as a Point2 or as two int coordinates.
                var at = args[0] is Point2 p ? p : new Point2((int) args[0], (int) args[1]);
                return All.FirstOrDefault(c => c.Coordinate.Equals(at));
            }
        }

        public GalaxyMapTests()
        {
            // 32 / 4 gives 8 areas per side, so 64 areas per cluster; 3 + 2 + 1 + 1 of them are
            // reserved.
            Conf.SetConfiguration(new Configuration
            {
                // clusters of 8 x 8 areas; seven of them reserved
                GalaxyMapConstant = new GalaxyMapConstant { AreaSize_SlotUnit = 4, ClusterSize_SlotUnit = 32, AllianceCount = 3, EventCount = 2, EmptyCount = 1, RelayCount = 1 },
                NetworkConstant = new NetworkConstant { AllianceAreaCacheExpiration = 60, EmptyAreaCacheExpiration = 60, EventAreaCacheExpiration = 60, NormalAreaCacheExpiration = 60, RelayAreaCacheExpiration = 60 },
                MapTargetSystemConstant = new MapTargetSystemConstant
                {
                    PlayerMapTargetTypes = new[]
                    {
                        new MapTargetTypeConstant { TargetType = MapTargetType.Suitable, MinLevelDifference = -2, MaxLevelDifference = 2 },
                        new MapTargetTypeConstant { TargetType = MapTargetType.Hard, MinLevelDifference = 0, MaxLevelDifference = 10 },
                    },
                },
                PlanetConstant = new PlanetConstant { BuildAreaRadius = 3 },
                AllianceStations = new[] { new AllianceStationConstant { Type = AllianceStationType.AllianceBank, Radius = new[] { 4, 6 } } },
                Buildings = new[]
                {
                    new BuildingConstant { Type = BuildingType.CommandCenter1, SizeX = 2, SizeY = 2 },
                    new BuildingConstant { Type = BuildingType.Gun, SizeX = 1, SizeY = 1 },
                },
            });
        }

        [Fact]
        public void AClusterMarksItsReservedAreasFromItsIdTheSameWayEachTime()
        {
            var id = Guid.NewGuid();
            var cluster = new ClusterCache(id, new Point2(0, 0));
            // The index arrays are read only after TryInitialize.
            cluster.TryInitialize();

            var reserved = new Dictionary<AreaType, byte[]>
            {
                { AreaType.Alliance, cluster.AllianceAreaIndices }, { AreaType.Event, cluster.EventAreaIndices },
                { AreaType.Empty, cluster.EmptyAreaIndices }, { AreaType.Relay, cluster.RelayAreaIndices },
            };
            // Each reserved list has as many areas as its configured count.
            Assert.Equal(new[] { 3, 2, 1, 1 }, reserved.Values.Select(a => a.Length));
            foreach (var kv in reserved)
                Assert.All(kv.Value, area => Assert.Equal(kv.Key, cluster.GetAreaType(area)));
            // 57 normal areas means the seven reserved areas are all distinct.
            Assert.Equal(64 - 7, Enumerable.Range(0, 64).Count(a => cluster.GetAreaType((byte) a) == AreaType.Normal));
            // An alliance area's slot number is its position in AllianceAreaIndices, so the second
            // one is slot 1.
            Assert.Equal(1, cluster.GetAllianceSlotNumber(cluster.AllianceAreaIndices[1]));

            // every area type keeps its requested mark for its time to live
            var relay = cluster.RelayAreaIndices[0];
            cluster.SetAreaRequestedState(relay, true);
            Assert.True(cluster.GetAreaRequestedState(relay));

            // A fresh cache with the same id and coordinate must reserve the same areas.
            var again = new ClusterCache(id, new Point2(0, 0));
            again.TryInitialize();
            Assert.Equal(cluster.AllianceAreaIndices, again.AllianceAreaIndices);
            Assert.Equal(cluster.RelayAreaIndices, again.RelayAreaIndices);
        }

        [Fact]
        public void TheAreasAtADistanceAreGroupedByTheClusterTheyFallInAcrossNegativeCoordinates()
        {
            var home = new ClusterCache(Guid.NewGuid(), new Point2(0, 0));
            var west = new ClusterCache(Guid.NewGuid(), new Point2(-1, 0));
            var repository = DispatchProxy.Create<IMapCacheRepository, Clusters>();
            ((Clusters) (object) repository).All = new[] { home, west };

            // area 8 is (0, 1): the ring at distance 1 reaches three areas of the western cluster, none below y 0
            var ids = ClusterLogic.GetIdsForAreasOfDistance(repository, home.ClusterId, 8, 1);

            Assert.Equal(new byte[] { 0, 1, 9, 16, 17 }, ids[home.ClusterId].OrderBy(a => a));
            Assert.Equal(new byte[] { 7, 15, 23 }, ids[west.ClusterId].OrderBy(a => a));
            // Clusters below y 0 are not in the repository and add no entry.
            Assert.Equal(2, ids.Count);
        }

        [Fact]
        public void ATargetIsRatedByTheFirstRangeHoldingItsLevelAboveThePlayer()
        {
            var logic = new MapTargetSystemLogic();
            // The difference is target level minus player level. 12 - 10 = 2 lies in both Suitable
            // (-2 to 2) and Hard (0 to 10), and the first range, Suitable, wins. 13 gives 3, which
            // only Hard holds, and 7 gives -3, which neither holds.
            Assert.Equal(MapTargetType.Suitable, logic.GetPlayerTargetType(10, 12));
            Assert.Equal(MapTargetType.Hard, logic.GetPlayerTargetType(10, 13));
            Assert.Equal(MapTargetType.None, logic.GetPlayerTargetType(10, 7));
            // Only player ranges are configured, so bots rate even an equal level as None.
            Assert.Equal(MapTargetType.None, logic.GetBotsTargetType(10, 10));
        }

        [Fact]
        public void ANewBuildingGoesToTheNearestFreeSpotInsideTheBuildCircleAndTouchingEdgesDoNotOverlap()
        {
            var commandCenter = new BuildingCommon { Type = (byte) BuildingType.CommandCenter1 };
            // A gun asked for at (1.6, 0.3) beside the 2 by 2 command center at the origin is
            // moved to (1.5, 0.5).
            var placed = BuildingPlacementLogic.GetBestPlacementPosition(new CommonData.SharedDataInterfaces.IBuildingData[] { commandCenter }, BuildingType.Gun, 1.6f, 0.3f);
            Assert.Equal((1.5f, 0.5f), (placed.PositionX, placed.PositionY));

            // At x 1.5 the gun's edge meets the command center's, which does not count as overlap;
            // at x 1.4 they overlap.
            Assert.False(BuildingPlacementLogic.IsOverlap(new BuildingCommon { Type = (byte) BuildingType.Gun, PositionX = 1.5f, PositionY = 0.5f }, new[] { commandCenter }));
            Assert.True(BuildingPlacementLogic.IsOverlap(new BuildingCommon { Type = (byte) BuildingType.Gun, PositionX = 1.4f, PositionY = 0.5f }, new[] { commandCenter }));
            // At x 2.6 the 1-wide gun reaches past BuildAreaRadius 3.
            Assert.True(BuildingPlacementLogic.CheckIfBuildingOutOfBorders(new BuildingCommon { Type = (byte) BuildingType.Gun, PositionX = 2.6f }));

            // A planet uses BuildAreaRadius 3, and an alliance bank at level 1 takes Radius[1],
            // which is 6. A null object gives 0.
            Assert.Equal(3, BuildingPlacementLogic.GetBuildRadius(new NewGalaxyObjectCommon { Type = (byte) GalaxyObjectType.BasicPlanet }));
            Assert.Equal(6, BuildingPlacementLogic.GetBuildRadius(new NewGalaxyObjectCommon { Type = (byte) GalaxyObjectType.AllianceStation, SubType = (byte) AllianceStationType.AllianceBank, Level = 1 }));
            Assert.Equal(0, BuildingPlacementLogic.GetBuildRadius(null));
        }
    }
}
