/*
 * Derives a cluster's reserved map layout from its id and converts between cluster-local, slot,
 * planet and universal coordinates. Reserved positions come from a Poisson disk sample seeded by a
 * hash of the cluster id, trimmed to the configured total, then split at random into event, empty
 * and relay groups. The split draws from the static _random, which GetReservedAreaPositions
 * reseeds from the same hash just before the pops, so the call order matters. Positions become
 * byte area ids by row-major indexing. The neighbourhood methods lift a local area to universal
 * coordinates, build a square around it, then map each point back to its owning cluster through
 * the map cache repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Configurations;
using Common.MathUtils;
using CommonData;
using CommonData.TypeEnums;
using Random = Common.MathUtils.Random;

namespace Common.Logic
{
    /// <summary>
    /// This class is responsible for reading map data in other classes' place and 
    /// convert them to desired data formats.
    /// </summary>
    public static class ClusterLogic
    {
        /// <summary>
        /// Shared generator: reseeded from the cluster hash by GetReservedAreaPositions, then
        /// consumed by its trimming loop and by PopFromReservedAreas, so which areas get picked
        /// depends on those draws following the reseed in that order.
        /// </summary>
        private static Random _random;

        
        private static GalaxyMapConfig GalaxyMapConfig
        {
            get
            {
                return GalaxyMapConfig.Instance;
            }
        }

        public static List<CommonVector2> GetReservedAreaPositions(Guid clusterId)
        {
            // The sampler and _random are both seeded from this one hash, so repeated calls for
            // the same cluster draw the same sequences.
            int hashInt = CommonMathUtils.GetHashInt(clusterId);
            int allianceAreaCount = Constants.Conf.Instance.GalaxyMapConstant.AllianceCount;
            int eventAreaCount = Constants.Conf.Instance.GalaxyMapConstant.EventCount;
            int emptyAreaCount = Constants.Conf.Instance.GalaxyMapConstant.EmptyCount;
            int portalAreaCount = Constants.Conf.Instance.GalaxyMapConstant.RelayCount;

            int totalReservedAreaCount = allianceAreaCount + eventAreaCount + emptyAreaCount + portalAreaCount;

            const float initMinRad = (float) 3.0;
            // Start spacing in area units; it only shrinks, by 5% per failed attempt.
            float minRad = initMinRad;

            _random = new Random(hashInt);

            List<CommonVector2> reservedAreaPositions;
            // Trace: radii 3.0, 2.85, 2.7075, 2.572, 2.4435, 2.3213, 2.2053 and 2.0950 are tried;
            // after the eighth falls short minRad becomes 1.990 and the loop gives up, so there
            // are at most eight sampler runs.
            while (true)
            {
                //In some cases the disc sampler fails to generate all positions at first try, therefore we will repeat it
                UniformPoissonDiskSamplerInt.SetSeed(hashInt);
                // Samples a square from the origin to ClusterSize_AreaUnit on each side, so
                // positions are in cluster-local area units.
                reservedAreaPositions = UniformPoissonDiskSamplerInt.SampleRectangle(CommonVector2.zero,
                    new CommonVector2(Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit, Configurations.GalaxyMapConfig.Instance.ClusterSize_AreaUnit),
                    minRad);

                // Too few points means the spacing was too wide for the square; a smaller radius
                // packs more in on the next try.
                if (reservedAreaPositions.Count < totalReservedAreaCount)
                {
                    minRad *= (float) 0.95;

                    //In some cases this algorithm simply doesn't generate right amount of areas, but the cluster is fine.
                    if (minRad < 2)
                        break;
                }
                else
                {
                    break;
                }
            }

            // Only an excess is trimmed; if the retry loop gave up short, the list is returned
            // with fewer than the total.
            while (reservedAreaPositions.Count > totalReservedAreaCount)
            {
                // Removal index comes from the seeded _random, so which points survive is also
                // reproducible per cluster.
                reservedAreaPositions.RemoveAt(_random.Next(0, reservedAreaPositions.Count - 1));
            }

            return reservedAreaPositions;
        }



        /// <summary>
        /// Every call re-derives the full layout and pops groups in a fixed order (event, empty,
        /// relay), so a given type always receives the same positions for a cluster.
        /// </summary>
        private static List<CommonVector2> GetSpecifiedReservedAreaPositions(Guid clusterId, AreaType reservedAreaType)
        {
            // Neutral areas are defined as non-reserved, so they have no reserved positions of
            // their own.
            if (reservedAreaType == AreaType.NeutralArea)
                return new List<CommonVector2>();

            List<CommonVector2> reservedAreaPositions = GetReservedAreaPositions(clusterId);

            int eventAreaCount = Constants.Conf.Instance.GalaxyMapConstant.EventCount;
            // Event areas are popped first, so a sampler shortfall reduces the later groups before
            // this one.
            List<CommonVector2> eventAreas = PopFromReservedAreas(reservedAreaPositions, eventAreaCount);
            if (reservedAreaType == AreaType.EventArea)
                return eventAreas;

            int emptyAreaCount = Constants.Conf.Instance.GalaxyMapConstant.EmptyCount;
            List<CommonVector2> emptyAreas = PopFromReservedAreas(reservedAreaPositions, emptyAreaCount);
            if (reservedAreaType == AreaType.EmptyArea)
                return emptyAreas;

            int portalCount = Constants.Conf.Instance.GalaxyMapConstant.RelayCount;
            List<CommonVector2> portalAreas = PopFromReservedAreas(reservedAreaPositions, portalCount);
            if (reservedAreaType == AreaType.RelayArea)
                return portalAreas;

            // Any other type gets whatever is left after the three pops; that is AllianceCount
            // positions when the sampler met the full total.
            return reservedAreaPositions;
        }

        /// <summary>
        /// Function removes areas from <paramref name="reservedAreaPositions"/> and 
        /// stores them in returned collection.
        /// </summary>
        private static List<CommonVector2> PopFromReservedAreas(List<CommonVector2> reservedAreaPositions, int areaCount)
        {
            List<CommonVector2> popedAreas = new List<CommonVector2>();

            // Pops min(areaCount, Count) items. Example: 10 positions and areaCount 3 give
            // endIndex 7, so three are removed; with 2 positions, endIndex is 0 and both are
            // taken.
            int endIndex = Math.Max(0, reservedAreaPositions.Count - areaCount);
            while (reservedAreaPositions.Count > endIndex)
            {
                // Uses the shared _random, continuing its sequence after the trimming in
                // GetReservedAreaPositions.
                int randomIndex = _random.Next(0, reservedAreaPositions.Count - 1);

                popedAreas.Add(reservedAreaPositions[randomIndex]);
                reservedAreaPositions.RemoveAt(randomIndex);
            }

            return popedAreas;
        }

        public static byte[] GetReservedAreaIds(Guid clusterId)
        {
            return GetAreaIds(GetReservedAreaPositions(clusterId));
        }

        public static byte[] GetReservedAreaIds(Guid clusterId, AreaType areaType)
        {
            return GetAreaIds(GetSpecifiedReservedAreaPositions(clusterId, areaType));
        }

        private static byte[] GetAreaIds(List<CommonVector2> areaPositions)
        {
            byte[] areaIds = new byte[areaPositions.Count];
            for (int i = 0; i < areaPositions.Count; i++)
            {
                // Float positions are truncated to whole area cells before indexing, e.g. (3.7,
                // 4.2) becomes (3, 4).
                Point2 cartesianCoordinate = new Point2((int)areaPositions[i].x, (int)areaPositions[i].y);

                areaIds[i] = ConvertAreaCoordinateToAreaId(cartesianCoordinate);
            }
            return areaIds;
        }

        /// <summary>
        /// Picks PlanetsInArea distinct slot indices from 0 to NumberOfSlotsInArea - 1, in draw
        /// order, reproducibly for a given areaSeed.
        /// </summary>
        public static List<int> GetPlanetsIndices(int areaSeed)
        {
            Random prng = new Random(areaSeed);

            List<int> allIndices = new List<int>();
            List<int> selectedIndices = new List<int>();

            for (int i = 0; i < GalaxyMapConfig.Instance.NumberOfSlotsInArea; ++i)
            {
                allIndices.Add(i);
            }
            for (int i = 0; i < GalaxyMapConfig.Instance.GalaxyMapConstant.PlanetsInArea; ++i)
            {
                // Drawing from the shrinking pool and removing the pick means no slot is chosen
                // twice; e.g. pool [0..8], pick index 2, the pool becomes [0,1,3,...,8].
                int randomIndex = prng.Next(0, allIndices.Count);
                selectedIndices.Add(allIndices[randomIndex]);
                allIndices.RemoveAt(randomIndex);
            }

            return selectedIndices;
        }

        public static bool IsAreaOfType(Guid clusterId, int areaId, AreaType areaType)
        {
            if (areaType == AreaType.NeutralArea)
            {
                //Neutral area is any area that is not reserved.
                byte[] reservedAreaIds = GetReservedAreaIds(clusterId);
                // The id is narrowed to byte to match the stored ids, so values above 255 wrap
                // before comparing.
                return !reservedAreaIds.Contains((byte)areaId);
            }
            else
            {
                // For other types, membership in that type's popped group decides the answer.
                byte[] specifiedReservedAreaIds = GetReservedAreaIds(clusterId, areaType);
                return specifiedReservedAreaIds.Contains((byte)areaId);
            }
        }

        #region Coordinate convertions

        public static byte ConvertAreaCoordinateToAreaId(Point2 cartesianCoordinate)
        {
            return (byte)ConvertCartesianCoordinateToIndex(cartesianCoordinate, GalaxyMapConfig.Instance.ClusterSize_AreaUnit);
        }

        /// <summary>
        /// Inverse of the row-major index; with width 10, id 43 gives (3, 4).
        /// </summary>
        public static Point2 ConvertAreaIdToAreaCoordinate(byte areaId)
        {
            return ConvertIndexToCartesianCoordinate(areaId, GalaxyMapConfig.Instance.ClusterSize_AreaUnit);
        }

        public static int ConvertSlotCoordinateToSlotIndex(Point2 cartesianCoordinate)
        {
            return ConvertCartesianCoordinateToIndex(cartesianCoordinate, GalaxyMapConfig.Instance.ClusterSize_SlotUnit);
        }

        /// <summary>
        /// Slot indices use the cluster width in slot units, planet indices below use the area
        /// width in slot units.
        /// </summary>
        public static Point2 ConvertSlotIndexToSlotCoordinate(int slotIndex)
        {
            return ConvertIndexToCartesianCoordinate(slotIndex, GalaxyMapConfig.Instance.ClusterSize_SlotUnit);
        }

        public static int ConvertPlanetCoordinateToPlanetIndex(Point2 cartesianCoordinate)
        {
            return ConvertCartesianCoordinateToIndex(cartesianCoordinate, GalaxyMapConfig.Instance.AreaSize_SlotUnit);
        }

        public static Point2 ConvertPlanetIndexToPlanetCoordinate(int slotIndex)
        {
            return ConvertIndexToCartesianCoordinate(slotIndex, GalaxyMapConfig.Instance.AreaSize_SlotUnit);
        }

        private static int ConvertCartesianCoordinateToIndex(Point2 cartesianCoordinate, int squareWidth)
        {
            // Area ids are narrowed to byte by their caller; slot and planet indices keep the
            // full int range. Example with width 10: (3, 4) gives 43.
            return cartesianCoordinate.x + cartesianCoordinate.y * squareWidth;
        }

        private static Point2 ConvertIndexToCartesianCoordinate(int index, int squareWidth)
        {
            // Uses C# truncating / and %, so a negative index gives a negative x, e.g. -3 with
            // width 10 is (-3, 0).
            return new Point2(index % squareWidth, index / squareWidth);
        }

        #endregion

        #region Other Functions

        /// <summary>
        /// Groups universal area coordinates by owning cluster and converts each to its local byte
        /// id; an empty input gives an empty dictionary, and duplicate coordinates yield duplicate
        /// ids.
        /// </summary>
        public static Dictionary<Guid, byte[]> GetIdsForInboundAreas(MapCache.IMapCacheRepository mapCacheRepository, Point2[] inboundAreasUniversal)
        {
            Dictionary<Guid, List<byte>> inboundAreaTempCache = new Dictionary<Guid, List<byte>>();

            foreach (Point2 inboundArea in inboundAreasUniversal)
            {
                //Eliminate areas that wouldn't be in any cluster.
                Guid parentClusterId = GetParentClusterIdOfArea(mapCacheRepository, inboundArea);
                // Points with no cluster in the map cache are dropped rather than assigned an id.
                if (parentClusterId == Guid.Empty)
                    continue;
                
                List<byte> areaIds;
                inboundAreaTempCache.TryGetValue(parentClusterId, out areaIds);

                // Local id is row-major within the cluster, reducing each axis with
                // CommonMathUtils.Mod before the x + y * width step.
                byte areaId = (byte)(CommonMathUtils.Mod(inboundArea.x, GalaxyMapConfig.ClusterSize_AreaUnit) +
                                     CommonMathUtils.Mod(inboundArea.y, GalaxyMapConfig.ClusterSize_AreaUnit)*GalaxyMapConfig.ClusterSize_AreaUnit);

                if (areaIds != null)
                {
                    areaIds.Add(areaId);
                }
                else
                {
                    // First id for this cluster: the list is created with room for a whole
                    // cluster's areas.
                    inboundAreaTempCache.Add(parentClusterId, new List<byte>(GalaxyMapConfig.NumberOfAreasInCluster));
                    inboundAreaTempCache[parentClusterId].Add(areaId);
                }
            }

            //Turn areaIds from list into array, to be more network friendly.
            Dictionary<Guid, byte[]> result = new Dictionary<Guid, byte[]>();
            foreach (KeyValuePair<Guid, List<byte>> kvp in inboundAreaTempCache)
            {
                result.Add(kvp.Key, kvp.Value.ToArray());
            }

            return result;
        }

        public static Dictionary<Guid, byte[]> GetIdsForAreasOfDistance(MapCache.IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId, int distance)
        {
            Point2[] inBandInboundAreas = GetUniversalCoordinateForInboundAreas(mapCacheRepository, clusterId, areaId, distance);
            Point2 centralAreaInUniversalCoordinate = GetUniversalCoordinateForArea(mapCacheRepository, clusterId, areaId);

            // Keeps only points at least distance from the centre by Point2.Distance, dropping the
            // inner part of the square and leaving its outer band.
            Point2[] inboundAreas = inBandInboundAreas.Where(inboundArea => Point2.Distance(centralAreaInUniversalCoordinate, inboundArea) >= distance).ToArray();
            Dictionary<Guid, byte[]> result = GetIdsForInboundAreas(mapCacheRepository, inboundAreas);
            return result;
        }

        public static Dictionary<Guid, byte[]> GetIdsForInboundAreas(MapCache.IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId, int radius)
        {
            // Builds the square of side 2 * radius + 1 around the area, then groups it per
            // cluster.
            return GetIdsForInboundAreas(mapCacheRepository, GetUniversalCoordinateForInboundAreas(mapCacheRepository, clusterId, areaId, radius));
        }

        public static Point2[] GetUniversalCoordinateForInboundAreas(MapCache.IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId, int radius)
        {
            return GetUniversalCoordinateForInboundAreas(GetUniversalCoordinateForArea(mapCacheRepository, clusterId, areaId), radius);
        }

        /// <summary>
        /// Converts clusterId and areaId to its equivalent universal area coordinate.
        /// </summary>
        public static Point2 GetUniversalCoordinateForArea(MapCache.IMapCacheRepository mapCacheRepository, Guid clusterId, byte areaId)
        {
            ClusterCache cluserCache = mapCacheRepository.GetClusterCacheById(clusterId);

            // Example with cluster width 10: cluster at (2, -1) and area id 43 give (3 + 20, 4 -
            // 10) = (23, -6).
            int x = (areaId % GalaxyMapConfig.ClusterSize_AreaUnit) + GalaxyMapConfig.ClusterSize_AreaUnit*cluserCache.Coordinate.x;
            int y = (areaId/GalaxyMapConfig.ClusterSize_AreaUnit) + GalaxyMapConfig.ClusterSize_AreaUnit*cluserCache.Coordinate.y;

            return new Point2(x, y);
        }

        /// <summary>
        /// Returns an array of inbound areas in universal coordinate, where <paramref name="areaCoordinate" />
        /// is the area in center
        /// </summary>
        /// <param name="areaCoordinate">Coordinate of the central area, that is, the area we want find its inbound areas.</param>
        /// <param name="radius">Number of areas we want returning starting from the central area.</param>
        public static Point2[] GetUniversalCoordinateForInboundAreas(Point2 areaCoordinate, int radius)
        {
            //area count equals the side of square of the total areas.
            int areaCount = radius * 2 + 1;

            //Total areas: square of the square's side
            Point2[] inboundAreas = new Point2[areaCount * areaCount];

            // Bottom-left corner (smallest x and y); the loop rewrites this slot with the same
            // value and offsets every other point from it.
            inboundAreas[0] = new Point2(areaCoordinate.x - radius, areaCoordinate.y - radius);

            for (int i = 0; i < areaCount; i++)
            {
                for (int j = 0; j < areaCount; j++)
                {
                    // Row-major fill: radius 1 around (5, 5) gives 9 points, index 0 is (4, 4),
                    // index 1 is (5, 4), index 8 is (6, 6).
                    inboundAreas[j + areaCount * i] = new Point2(inboundAreas[0].x + j, inboundAreas[0].y + i);
                }
            }

            return inboundAreas;
        }

        public static Guid GetParentClusterIdOfArea(MapCache.IMapCacheRepository mapCacheRepository, Point2 universalAreaCoordinate)
        {
            // Convert universal area coordinate into cluster coordinates,
            int clusterX = universalAreaCoordinate.x / GalaxyMapConfig.ClusterSize_AreaUnit;
            // Turns C# truncating division into floor division. Width 10: x = -1 gives 0, then 0 -
            // 1 = -1; x = -10 gives -1 with remainder 0, so no adjustment; x = 15 gives 1.
            if (
                    (universalAreaCoordinate.x < 0) &&
                    (universalAreaCoordinate.x % GalaxyMapConfig.ClusterSize_AreaUnit != 0)
               )
                clusterX--;

            int clusterY = universalAreaCoordinate.y / GalaxyMapConfig.ClusterSize_AreaUnit;
            if (
                    (universalAreaCoordinate.y < 0) && 
                    (universalAreaCoordinate.y % GalaxyMapConfig.ClusterSize_AreaUnit != 0)
               )
                clusterY--;

            // and use cluster coordinate to find cluster.

            ClusterCache cluserCache = mapCacheRepository.GetClusterCacheAt(clusterX, clusterY);

            // If cluster at (clusterX, clusterY) does not exist,
            // ClusterCache is null.

            if (cluserCache != null)
                return cluserCache.ClusterId;
            else
                return Guid.Empty;
        }

        /// <summary>
        /// Adds the four bytes of areaId to the first four Guid bytes, each byte on its own with no
        /// carry, so areaId 0 returns clusterId unchanged.
        /// </summary>
        public static Guid GeneratePseudoIdFromCoordinate(Guid clusterId, int areaId)
        {
            byte[] guidBytes = clusterId.ToByteArray();
            byte[] areaIdBytes = BitConverter.GetBytes(areaId);

            //Additive mixing.
            for (int i = 0; i < areaIdBytes.Length; i++)
            {
                // Byte addition wraps in the default unchecked context, e.g. 0xFF + 0x01 becomes
                // 0x00.
                guidBytes[i] += areaIdBytes[i];
            }

            return new Guid(guidBytes);
        }

        #endregion

        #region HardCoded stuff

        /// <summary>
        /// Eight unit offsets going round the origin in order, starting at (0, 1), covering the
        /// four sides and four diagonals.
        /// </summary>
        public static CommonVector2[] NewPlayerClusterPositions =
        {
            new CommonVector2(0.0f, 1.0f),
            new CommonVector2(1.0f, 1.0f),
            new CommonVector2(1.0f, 0.0f),
            new CommonVector2(1.0f, -1.0f),
            new CommonVector2(0.0f, -1.0f),
            new CommonVector2(-1.0f, -1.0f),
            new CommonVector2(-1.0f, 0.0f),
            new CommonVector2(-1.0f, 1.0f)
        };

        #endregion
    }
}
