/*
 * Lays out a cluster's reserved areas deterministically from the cluster id, assigns them to area
 * types, and converts between 2D coordinates, row-major ids and universal coordinates that span
 * clusters. GetReservedAreaPositions seeds the shared _random and a Poisson disk sampler from a
 * hash of the id. PopFromReservedAreas then draws event, empty and relay positions from that same
 * random stream, and what remains becomes alliance areas. GetReservedAreaTable and
 * GetSpecifiedReservedAreaPositions regenerate and pop in the same order, so they agree for the
 * same id. Neighbourhood queries expand an area into a universal square, then group those areas
 * back by the owning cluster found through IMapCacheRepository.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using Common.Configurations;
using Common.Constants;
using Common.MathUtils;
using Common.Logic.MapCache;
using System.Linq;

namespace Common.Logic
{
    public class ClusterLogicInstance
    {
        /// <summary>
        /// One generator serves every method and is reseeded by GetReservedAreaPositions and
        /// GetPlanetsIndices; any extra draw between a reseed and the pops would change which
        /// positions each type receives.
        /// </summary>
        private readonly Common.MathUtils.Random _random = new Common.MathUtils.Random();

        /// <summary>
        /// Eight offsets around the origin, starting at (0, 1) and stepping through each axis and
        /// diagonal neighbour in turn.
        /// </summary>
        public readonly CommonVector2[] NewPlayerClusterPositions = new CommonVector2[]
        {
            new CommonVector2(0f, 1f),
            new CommonVector2(1f, 1f),
            new CommonVector2(1f, 0f),
            new CommonVector2(1f, -1f),
            new CommonVector2(0f, -1f),
            new CommonVector2(-1f, -1f),
            new CommonVector2(-1f, 0f),
            new CommonVector2(-1f, 1f)
        };
        
        public ClusterLogicInstance() { }

        /// <summary>
        /// Shorthand for the same singleton the other methods reach through
        /// Configurations.GalaxyMapConfig.Instance.
        /// </summary>
        private GalaxyMapConfig GalaxyMapConfig { get { return GalaxyMapConfig.Instance; } }
        

        public List<CommonVector2> GetReservedAreaPositions(Guid clusterId)
        {
            var hash                    = CommonMathUtils.GetHashInt(clusterId);
            // Total number of positions needed for all reserved types together.
            int reservedAreaCount       = Conf.Instance.GalaxyMapConstant.AllianceCount + Conf.Instance.GalaxyMapConstant.EventCount + Conf.Instance.GalaxyMapConstant.EmptyCount + Conf.Instance.GalaxyMapConstant.RelayCount;
            var minDistance             = 3f;

            _random.Initialize(hash);
            List<CommonVector2> result;
            var sampler = new UniformPoissonDiskSamplerInstance();

            // Each attempt reseeds the sampler with the same hash, so only the spacing changes
            // between attempts. The spacing shrinks by 5% per shortfall (3, 2.85, 2.71 and so on),
            // and the loop gives up once it drops below 2, after about nine attempts. It then
            // keeps whatever count the last sample produced, which can be fewer than needed.
            do
            {
                sampler.SetSeed(hash);
                result = sampler.SampleRectangle(CommonVector2.zero, new CommonVector2(Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit, Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit), minDistance);
                if (result.Count < reservedAreaCount)
                {
                    minDistance *= 0.95f;
                    if (minDistance < 2f) break;
                }
                else break;
            } while (true);

            // Surplus samples are removed at positions drawn from the seeded stream, so the
            // surviving set is the same for the same cluster id.
            while (result.Count > reservedAreaCount)
                result.RemoveAt(_random.Next(0, result.Count - 1));            

            return result;
        }

        private List<CommonVector2> GetSpecifiedReservedAreaPositions(Guid clusterId, AreaType reservedAreaType)
        {
            // Planet areas are everything not reserved, so no position list exists for them.
            if (reservedAreaType == AreaType.Planet) return new List<CommonVector2>();

            var reservedAreaPositions = GetReservedAreaPositions(clusterId);
            // Default AreaType.Alliance

            var eventAreaCount = Conf.Instance.GalaxyMapConstant.EventCount;
            // Pops run in the fixed order event, empty, relay, matching GetReservedAreaTable; any
            // other type, including Alliance, receives the leftovers.
            var eventPositions = PopFromReservedAreas(reservedAreaPositions, eventAreaCount);
            if (reservedAreaType == AreaType.Event) return eventPositions;

            var emptyAreaCount = Conf.Instance.GalaxyMapConstant.EmptyCount;
            var emptyPositions = PopFromReservedAreas(reservedAreaPositions, emptyAreaCount);
            if (reservedAreaType == AreaType.Empty) return emptyPositions;
             
            var relayAreaCount = Conf.Instance.GalaxyMapConstant.RelayCount;
            var relayPositions = PopFromReservedAreas(reservedAreaPositions, relayAreaCount);
            if (reservedAreaType == AreaType.Relay) return relayPositions;
            
            return reservedAreaPositions;
        }

        public Dictionary<AreaType, byte[]> GetReservedAreaTable(Guid clusterId)
        {
            var result = new Dictionary<AreaType, byte[]>();
            var reservedAreaPositions = GetReservedAreaPositions(clusterId);

            // Event area type
            var eventAreaCount = Conf.Instance.GalaxyMapConstant.EventCount;
            // Each pop shrinks the shared list, so later types draw only from what earlier types
            // left behind.
            var eventPositions = PopFromReservedAreas(reservedAreaPositions, eventAreaCount);
            byte[] eventIds = GetAreaIds(eventPositions);
            result.Add(AreaType.Event, eventIds);


            // Empty area type
            var emptyAreaCount = Conf.Instance.GalaxyMapConstant.EmptyCount;
            var emptyPositions = PopFromReservedAreas(reservedAreaPositions, emptyAreaCount);
            byte[] emptyIds = GetAreaIds(emptyPositions);
            result.Add(AreaType.Empty, emptyIds);


            // Relay area type
            var relayAreaCount = Conf.Instance.GalaxyMapConstant.RelayCount;
            var relayPositions = PopFromReservedAreas(reservedAreaPositions, relayAreaCount);
            byte[] relayIds = GetAreaIds(relayPositions);
            result.Add(AreaType.Relay, relayIds);


            // Reserved areas are alliance houses
            var housePositions = reservedAreaPositions;
            byte[] houseIds = GetAreaIds(housePositions);
            result.Add(AreaType.Alliance, houseIds);

            return result;
        }

        /// <summary>
        /// Removes areaCount randomly chosen positions from the given list in place and returns
        /// them in draw order; with 10 positions and areaCount 3, minIndex is 7 and three positions
        /// move into the result.
        /// </summary>
        private List<CommonVector2> PopFromReservedAreas(List<CommonVector2> reservedAreaPositions, int areaCount)
        {
            var popResult = new List<CommonVector2>();

            // PopRange
            var minIndex = Math.Max(0, reservedAreaPositions.Count - areaCount);
            // If fewer positions remain than areaCount, the loop empties the list, returning fewer
            // than asked.
            while (reservedAreaPositions.Count > minIndex)
            {
                var index = _random.Next(0, reservedAreaPositions.Count - 1);
                popResult.Add(reservedAreaPositions[index]);
                reservedAreaPositions.RemoveAt(index);
            }

            return popResult;
        }

        public byte[] GetReservedAreaIds(Guid clusterId)
        {
            var reservedAreaPositions = GetReservedAreaPositions(clusterId);
            return GetAreaIds(reservedAreaPositions);
        }

        public byte[] GetReservedAreaIds(Guid clusterId, AreaType areaType)
        {
            var reservedAreaPositions = GetSpecifiedReservedAreaPositions(clusterId, areaType);
            return GetAreaIds(reservedAreaPositions);
        }

        private byte[] GetAreaIds(List<CommonVector2> areaPositions)
        {
            var ids = new byte[areaPositions.Count];
            for (var i = 0; i < areaPositions.Count; i++)
            {
                // Fractional sample positions are truncated to whole area coordinates before
                // becoming row-major ids; the byte cast keeps ids distinct only while
                // ClusterSize_AreaUnit squared is at most 256.
                var areaCoordinate = new Point2((int)areaPositions[i].x, (int)areaPositions[i].y);
                ids[i] = ConvertAreaCoordinateToAreaId(areaCoordinate);
            }

            return ids;
        }
        

        public List<int> GetPlanetsIndices(int areaSeed)
        {
            // Reseeding with the area seed makes the chosen slots repeatable for the same area.
            _random.Initialize(areaSeed);

            // For shuffling purpose
            var indices = new List<int>(GalaxyMapConfig.Instance.NumberOfSlotsInArea);
            // For random picking purpose
            var planetsIndices = new List<int>(GalaxyMapConfig.Instance.GalaxyMapConstant.PlanetsInArea);

            for (int i = 0; i < GalaxyMapConfig.Instance.NumberOfSlotsInArea; ++i)
            {
                indices.Add(i);
            }

            // Draws without replacement: each pick removes that slot from the pool, so the
            // PlanetsInArea results are distinct indices within 0 to NumberOfSlotsInArea - 1.
            for (int i = 0; i < GalaxyMapConfig.Instance.GalaxyMapConstant.PlanetsInArea; ++i)
            {
                var randomIndex = _random.Next(0, indices.Count);

                planetsIndices.Add(indices[randomIndex]);
                indices.RemoveAt(randomIndex);
            }

            return planetsIndices;
        }


        public bool IsAreaOfType(Guid clusterId, int areaId, AreaType areaType)
        {
            // Planet means not reserved for any type, so it is tested against all reserved ids,
            // while other types are tested against their own list; both paths regenerate the whole
            // layout on every call.
            if (areaType == AreaType.Planet)
            {
                var houseIds = GetReservedAreaIds(clusterId);
                return !houseIds.Contains((byte)areaId);
            }
            else
            {
                var areaIds = GetReservedAreaIds(clusterId, areaType);
                return areaIds.Contains((byte)areaId);
            }
        }

        public byte ConvertAreaCoordinateToAreaId(Point2 cartesianCoordinate)
        {
            // Area coordinates index a square ClusterSize_AreaUnit wide, and the index is narrowed
            // to a byte.
            return (byte)ConvertCartesianCoordinateToIndex(cartesianCoordinate, Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit);
        }
        public Point2 ConvertAreaIdToAreaCoordinate(byte areaId)
        {
            return ConvertIndexToCartesianCoordinate(areaId, Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit);
        }

        public int ConvertSlotCoordinateToSlotIndex(Point2 cartesianCoordinate)
        {
            return ConvertCartesianCoordinateToIndex(cartesianCoordinate, Configurations.GalaxyMapConfig.Instance.ClusterSize_SlotUnit);
        }
        public Point2 ConvertSlotIndexToSlotCoordinate(int slotIndex)
        {
            return ConvertIndexToCartesianCoordinate(slotIndex, Configurations.GalaxyMapConfig.Instance.ClusterSize_SlotUnit);
        }

        /// <summary>
        /// Planet coordinates are slot positions inside a single area, so the width is
        /// AreaSize_SlotUnit rather than the cluster-wide slot width.
        /// </summary>
        public int ConvertPlanetCoordinateToPlanetIndex(Point2 cartesianCoordinate)
        {
            return ConvertCartesianCoordinateToIndex(cartesianCoordinate, Configurations.GalaxyMapConfig.Instance.AreaSize_SlotUnit);
        }
        public Point2 ConvertPlanetIndexToPlanetCoordinate(int slotIndex)
        {
            return ConvertIndexToCartesianCoordinate(slotIndex, Configurations.GalaxyMapConfig.Instance.AreaSize_SlotUnit);
        }


        /// <summary>
        /// Row-major index: with width 10, (3, 2) becomes 3 + 2*10 = 23.
        /// </summary>
        private int ConvertCartesianCoordinateToIndex(Point2 cartesianCoordinate, int squareWidth)
        {
            return (cartesianCoordinate.x + cartesianCoordinate.y * squareWidth);
        }
        private Point2 ConvertIndexToCartesianCoordinate(int index, int squareWidth)
        {
            // Inverse of the mapping above: with width 10, index 23 gives (3, 2).
            return new Point2(index % squareWidth, index / squareWidth);
        }

        /// <summary>
        /// Groups universal area coordinates by owning cluster into local area ids; coordinates
        /// with no cluster in the cache are skipped, and each cluster's ids keep their input order.
        /// </summary>
        public Dictionary<Guid, byte[]> GetIdsForInboundAreas(IMapCacheRepository mapCacheRepository, Point2[] inboundAreasUniversal)
        {
            // Key = Cluster Guid, Value = Areas of this cluster as byte[]
            var clusterCheckingBundle = new Dictionary<Guid, List<byte>>();

            // Distribute the inbound areas into different cluster bundle
            foreach (var inboundAreaUniversal in inboundAreasUniversal)
            {
                var parentCluster = GetParentClusterIdOfArea(mapCacheRepository, inboundAreaUniversal);
                if (parentCluster == Guid.Empty) continue;

                List<byte> listOfAreaIds; 
                // TryGetValue leaves listOfAreaIds null for a cluster seen for the first time, and
                // the branch below then creates its list.
                clusterCheckingBundle.TryGetValue(parentCluster, out listOfAreaIds);
                // The local id is the row-major index within the cluster, built from each
                // coordinate modulo the cluster width.
                var areaId = (byte)(CommonMathUtils.Mod(inboundAreaUniversal.x, GalaxyMapConfig.ClusterSize_AreaUnit) + 
                             CommonMathUtils.Mod(inboundAreaUniversal.y, GalaxyMapConfig.ClusterSize_AreaUnit) * GalaxyMapConfig.ClusterSize_AreaUnit);

                if (listOfAreaIds != null)
                    listOfAreaIds.Add(areaId);
                else
                {
                    clusterCheckingBundle.Add(parentCluster, new List<byte>(GalaxyMapConfig.NumberOfAreasInCluster));
                    clusterCheckingBundle[parentCluster].Add(areaId);
                }
            }

            // Convert the result to be byte array
            var result = new Dictionary<Guid, byte[]>();
            foreach (var pair in clusterCheckingBundle)
            {
                result.Add(pair.Key, pair.Value.ToArray());
            }

            return result;
        }

        /// <summary>
        /// Takes the square of radius distance around the area and keeps only areas whose
        /// Point2.Distance from the centre is at least distance, dropping the nearer interior
        /// before grouping by cluster.
        /// </summary>
        public Dictionary<Guid, byte[]> GetIdsForAreasOfDistance(IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId, int distance)
        {
            // Get inbound area square
            var inboundAreasUniversal = GetUniversalCoordinateForInboundAreas(mapCacheRepository, clusterId, areaId, distance);

            // Get center area coordinate
            var centralAreaInUniversalCoordinate = GetUniversalCoordinateForArea(mapCacheRepository, clusterId, areaId);

            // Get all areas within distance
            var areasOfDistance = inboundAreasUniversal.Where(inboundArea => Point2.Distance(centralAreaInUniversalCoordinate, inboundArea) >= distance).ToArray();

            // Get the result Id
            return GetIdsForInboundAreas(mapCacheRepository, areasOfDistance);
        }

        public Dictionary<Guid, byte[]> GetIdsForInboundAreas(IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId, int radius)
        {
            // Get inbound area square
            var inboundAreasUniversal = GetUniversalCoordinateForInboundAreas(mapCacheRepository, clusterId, areaId, radius);

            // Get the result Id
            return GetIdsForInboundAreas(mapCacheRepository, inboundAreasUniversal);
        }

        public Point2[] GetUniversalCoordinateForInboundAreas(IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId, int radius)
        {
            return GetUniversalCoordinateForInboundAreas(GetUniversalCoordinateForArea(mapCacheRepository, clusterId, areaId), radius);
        }

        public Point2 GetUniversalCoordinateForArea(IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId)
        {
            var sourceCluter = mapCacheRepository.GetClusterCacheById(clusterId);

            // Convert areaId to Cluster's coordinate + Area's universal coordinate
            
            var areaPositionX = (areaId % Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit) + Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit * sourceCluter.Coordinate.x;
            // Example with ClusterSize_AreaUnit 10: areaId 23 in the cluster at (1, -2) gives
            // local (3, 2) and universal (13, -18).
            var areaPositionY = (areaId / Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit) + Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit * sourceCluter.Coordinate.y;

            var areaCoordinate = new Point2(areaPositionX, areaPositionY);
            return areaCoordinate;
        }

        public Point2[] GetUniversalCoordinateForInboundAreas(Point2 areaCoordinate, int radius)
        {
            var diameter = radius * 2 + 1; // -radius + 0 + radius

            // An inbound screen square of 9 soi
            // -1 , -1 | 0 , -1 | 1, -1
            // -1 , 0  | 0 ,  0 | 1, 0
            // -1 , 1  | 0 ,  1 | 1, 1            

            // bottom-left of the square
            var areaUniversalCoordinates = new Point2[diameter * diameter];
            // This corner is stored first because every cell is computed from it; the loop then
            // rewrites index 0 with the same value.
            areaUniversalCoordinates[0] = new Point2(areaCoordinate.x - radius, areaCoordinate.y - radius);


            // Iterate from (-radius, -radius) to (+radius, +radius)
            // Reference Point = -radius, -radius
            for (int y = 0; y < diameter; ++y)
            {
                for (int x = 0; x < diameter; ++x)
                {
                    // Row-major fill: radius 1 gives 9 points, with index 4 being the centre area
                    // itself.
                    areaUniversalCoordinates[x + diameter * y] = new Point2(areaUniversalCoordinates[0].x + x, areaUniversalCoordinates[0].y + y);
                }
            }

            return areaUniversalCoordinates;
        }

        // Coordinate: Universal Coordinate (Being combination of Cluster Coordinate + Area Coordinate)
        public Guid GetParentClusterIdOfArea(IMapCacheRepository mapCacheRepository, Point2 universalAreaCoordinate)
        {
            // Get Cluster Coordinate
            var clusterPositionX = universalAreaCoordinate.x / GalaxyMapConfig.ClusterSize_AreaUnit;
            // Integer division truncates toward zero, so negative coordinates that do not sit on a
            // cluster edge are stepped down by one to get floor division; with width 10, -3 gives
            // cluster -1, -10 stays -1, and 0 to 9 give 0.
            if (universalAreaCoordinate.x < 0 && universalAreaCoordinate.x % GalaxyMapConfig.ClusterSize_AreaUnit != 0) clusterPositionX -= 1;

            var clusterPositionY = universalAreaCoordinate.y / GalaxyMapConfig.ClusterSize_AreaUnit;
            if (universalAreaCoordinate.y < 0 && universalAreaCoordinate.y % GalaxyMapConfig.ClusterSize_AreaUnit != 0) clusterPositionY -= 1;
            

            // Query for cluster
            var resultCluster = mapCacheRepository.GetClusterCacheAt(clusterPositionX, clusterPositionY);

            // Convert it to Guid type
            return resultCluster == null ? Guid.Empty : resultCluster.ClusterId;
        }

        public Guid GeneratePseudoIdFromCoordinate(Guid clusterId, int areaId)
        {
            var clusterIdBytes = clusterId.ToByteArray();
            var areaIdBytes = BitConverter.GetBytes(areaId);
            // Adds the bytes of areaId, in BitConverter's machine byte order, to the first four
            // bytes of the cluster id; each byte wraps on its own without carry, so the Guid
            // depends only on the two inputs.
            for (int i = 0; i < areaIdBytes.Length; ++i) clusterIdBytes[i] += areaIdBytes[i];

            return new Guid(clusterIdBytes);
        }

        public bool ClusterIsInvalid(Guid clusterId)
        {
            var reservedAreaPositions = GetReservedAreaPositions(clusterId);
            // True when any reserved position falls outside 0 to ClusterSize_AreaUnit on either
            // axis; the negated comparisons also count NaN coordinates as outside.
            return reservedAreaPositions.Any(
                reservedAreaPosition =>
                    !(reservedAreaPosition.x >= 0) || !(reservedAreaPosition.x < Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit) ||
                    !(reservedAreaPosition.y >= 0) || !(reservedAreaPosition.y < Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit));
        }
    }
}
