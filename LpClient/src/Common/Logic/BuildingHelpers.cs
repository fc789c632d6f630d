/*
 * Classifies building types by fixed type lists and filters building arrays by those lists. Each
 * check is a linear Contains over a small array. The filters cast each building's byte Type to
 * BuildingType before testing it, and they return a new array, leaving the input as it was.
 */
using System;
using System.Linq;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

namespace Common.Logic
{
    public static class BuildingHelpers
    {
        /// <summary>
        /// Holds four collector types (Elo, Power, Gem, Refinery) but not Collector,
        /// CreditCollector, PlasticCollector, AlloyCollector or ExoCollector. For those five,
        /// IsPlayerBuilding is false even though IsCollector is true.
        /// </summary>
        private static readonly BuildingType[] PlayerBuildings = new[] {
            BuildingType.Headquarters,
            BuildingType.Tesla,
            BuildingType.Barrack,
            BuildingType.Warehouse,
            BuildingType.EloCollector,
            BuildingType.EloContainer,
            BuildingType.Planet,
            BuildingType.Shield,
            BuildingType.Farm,
            BuildingType.Gate,
            BuildingType.Lab,
            BuildingType.Silo,
            BuildingType.Portable,
            BuildingType.Wall,
            BuildingType.Prize,
            BuildingType.Drone,
            BuildingType.Refinery,
            BuildingType.OreContainer,
            BuildingType.GemCollector,
            BuildingType.GemContainer,
            BuildingType.SCAR,
            BuildingType.PowerCollector,
            BuildingType.PowerContainer
        };

        private static readonly BuildingType[] ResourceCollectorTypes = new[] {
            BuildingType.EloCollector,
            BuildingType.PowerCollector,
            BuildingType.GemCollector,
            BuildingType.Refinery,
            BuildingType.Collector,
            BuildingType.CreditCollector,
            BuildingType.PlasticCollector,
            BuildingType.AlloyCollector,
            BuildingType.ExoCollector
        };

        private static readonly BuildingType[] ResourceContainerTypes = new[] {
            BuildingType.EloContainer,
            BuildingType.PowerContainer,
            BuildingType.GemContainer,
            BuildingType.OreContainer
        };

        private static readonly BuildingType[] BuildingsWithDamage = new[] {
            BuildingType.Headquarters,
            BuildingType.Gate,
            BuildingType.Lab,
            BuildingType.Silo,
            BuildingType.Portable,
            BuildingType.Wall
        };

        public static IBuildingData[] TakeCollectors(IBuildingData[] buildings)
        {
            var collectors = buildings.Where(b => ResourceCollectorTypes.Contains((BuildingType)b.Type)).ToArray();
            return collectors;
        }

        /// <summary>
        /// A building is kept if its type is in either the collector list or the container list;
        /// the result keeps the input order.
        /// </summary>
        public static IBuildingData[] TakeResourceBuildings(IBuildingData[] buildings)
        {
            var resourceBuildings = buildings.Where(b =>
            {
                var type = (BuildingType)b.Type;
                var isCollector = ResourceCollectorTypes.Contains(type);
                var isContainer = ResourceContainerTypes.Contains(type);
                return isCollector || isContainer;
            }).ToArray();
            return resourceBuildings;
        }

        /// <summary>
        /// Compares the raw byte Type with Drone directly, without the enum cast the other filters
        /// use.
        /// </summary>
        public static IBuildingData[] TakeDroneBuildings(IBuildingData[] buildings)
        {
            var droneBuildings = buildings.Where(b => b.Type == (byte)BuildingType.Drone).ToArray();
            return droneBuildings;
        }

        /// <summary>
        /// Maps both planet collect variants to Planet, the one planet type listed in
        /// PlayerBuildings. For example, PlanetCollectTop gives Planet, while Farm comes back
        /// unchanged.
        /// </summary>
        public static BuildingType ConvertPlanet(BuildingType buildingType)
        {
            if (buildingType == BuildingType.PlanetCollectTop)
                return BuildingType.Planet;
            if (buildingType == BuildingType.PlanetCollectBottom)
                return BuildingType.Planet;
            return buildingType;
        }

        /// <summary>
        /// Written as an extension, so callers can write type.IsCollector(). True only for the nine
        /// types in ResourceCollectorTypes.
        /// </summary>
        public static bool IsCollector(this BuildingType type)
        {
            return ResourceCollectorTypes.Contains(type);
        }

        public static bool IsBuildingWithDamage(BuildingType type)
        {
            return BuildingsWithDamage.Contains(type);
        }

        public static bool IsPlayerBuilding(BuildingType type)
        {
            return PlayerBuildings.Contains(type);
        }

        /// <summary>
        /// Works by exclusion rather than a list: every type except PrizeWall and Asteroid reports
        /// health, including types not named in any list here.
        /// </summary>
        public static bool IsBuildingWithHealth(BuildingType type)
        {
            return !(type == BuildingType.PrizeWall) && !(type == BuildingType.Asteroid);
        }
    }
}
