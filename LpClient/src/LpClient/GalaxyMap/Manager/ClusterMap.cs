/*
 * Holds a grid of cluster ids in two tables kept in step, one keyed by row then column and one
 * mapping an id back to its (x, y), and answers neighbour queries from them. InsertTestClusters
 * fills both tables with a fixed 7 by 7 grid; until it runs, every id lookup gives Guid.Empty.
 * GetHomeClusters and GetClusters both go through GetAdjacentClusters, which turns an id into a
 * coordinate and then into eight id lookups. GetAreas separately builds per-area object
 * dictionaries, seeded from the cluster id and area index and shaped by the area type read from
 * the map manager's cluster cache.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.MathUtils;
using Common.Logic;
using UnityEngine;

using Random = UnityEngine.Random;

namespace LpClient.GalaxyMap.Manager
{
    /// <summary>
    /// Keeps track of the size of the map and calculates adjacent clusters
    /// </summary>
    public class ClusterMap
    {
        // Lookup for id via coords
        private Dictionary<int, Dictionary<int, Guid>> _clusterIdTable;

        // Lookup for coords by id
        private Dictionary<Guid, Point2> _clusterCoordinateTable;

        public ClusterMap()
        {
            // Table is organized [row][col]
            // It would make more sense to be [x][y] but we need to display in square format
            this._clusterIdTable = new Dictionary<int, Dictionary<int, Guid>>();
            this._clusterCoordinateTable = new Dictionary<Guid, Point2>();
        }

        public Guid GetClusterId(int x, int y)
        {
            Dictionary<int, Guid> row;
            // The outer key is y, so the row is found first; a missing row or a missing column
            // both give Guid.Empty, because TryGetValue leaves its out value at default on a miss.
            this._clusterIdTable.TryGetValue(y, out row);
            if (row != null)
            {
                Guid clusterId = Guid.Empty;
                row.TryGetValue(x, out clusterId);
                return clusterId;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Temporary method used to get forward compatibility with multiple clusters
        /// </summary>
        /// <returns>List of all cluster ids for player's connected clusters</returns>
        public Guid[] GetHomeClusters()
        {
            // The same id is entry 24 of the test list, so after InsertTestClusters it sits at (3,
            // 3), the grid centre, where all eight neighbours are real ids and the result holds 9
            // ids.
            Guid playerHomeId = new Guid("7c346380-ff4c-4d69-84eb-8afc2ec34e4c");
            Guid[] adjacentClusters = GetAdjacentClusters(playerHomeId);

            // One extra slot keeps the home id at index 0, and the neighbours follow from index 1
            // in GetAdjacentClusters' clockwise order.
            Guid[] clustersToRender = new Guid[adjacentClusters.Length + 1];
            clustersToRender[0] = playerHomeId;
            adjacentClusters.CopyTo(clustersToRender, 1);

            return clustersToRender;
        }

        /// <summary>
        /// Temporary method used to get forward compatibility with multiple clusters
        /// </summary>
        /// <returns>List of all cluster ids adjacent to the given cluster</returns>
        public Guid[] GetClusters(Guid clusterId)
        {
            return GetAdjacentClusters(clusterId);
        }

        public byte GetHomeAreaIndex()
        {
            return 17;
        }

        public Point2 GetClusterCoordinate(Guid clusterId)
        {
            Point2 location;
            // On an unknown id TryGetValue leaves location at the default value of Point2, so
            // callers get that value back rather than an error.
            this._clusterCoordinateTable.TryGetValue(clusterId, out location);
            return location;
        }

        public Guid[] GetAdjacentClusters(Guid clusterId)
        {
            Point2 center = this.GetClusterCoordinate(clusterId);
            return this.GetAdjacentClusters(center.x, center.y);
        }

        public Guid[] GetAdjacentClusters(int x, int y)
        {
            // Slot 0 is (x, y + 1) and the rest follow clockwise as drawn; the array always has
            // eight entries and off-grid neighbours are Guid.Empty, e.g. for corner (0, 0) only
            // slots 0, 1 and 2 hold real ids.
            Guid[] adjacentClusters = {
                this.GetClusterId(x,     y + 1),  //
                this.GetClusterId(x + 1, y + 1),  //    0   1   2   
                this.GetClusterId(x + 1, y),      //      #####
                this.GetClusterId(x + 1, y - 1),  //    7 # c # 3
                this.GetClusterId(x,     y - 1),  //      #####
                this.GetClusterId(x - 1, y - 1),  //    6   5   4  
                this.GetClusterId(x - 1, y),      //
                this.GetClusterId(x - 1, y + 1)   //
            };

            return adjacentClusters;
        }

        public bool SwapCluster(Point2 a, Point2 b)
        {
            bool result = false;

            return result;
        }

        public void InsertTestClusters()
        {
            string[] testClusterGuids = new string[]{
                "2da781d7-31fc-4677-bf20-0d0acbf71310", "4866a2f3-3bf3-460b-92f0-4122b1f3d1c6", "bac7cdda-902d-41e4-949e-5ff7521ba33c", "20ae7915-e4dc-4f10-a76e-bb7b17574c78", "8ac09b8e-6a7b-4e67-95a3-e1cd918d9396", "566c9c2b-e7a8-4a91-af4a-520f95a15f19", "2bfecb4a-9b8a-4d7b-a352-501e1a139391",
                "65693afa-72c4-4e45-9f02-2789af579239", "a79597e1-bc56-4b67-a069-5e50fbb44e3d", "07e3cf16-95e2-461d-b450-0fe679a12d86", "32eaf6ec-a5dd-4bd5-a0ea-6de0b4bcad21", "6beeb176-3d35-40af-9f63-505b3db27e97", "a22c219a-a723-40c8-9dd2-cddc861b1796", "89225809-f936-47f9-8d2c-14483766774a",
                "9a038f0b-42ea-4cf2-b186-a89fce46a9a5", "9bc10b8f-30af-4e4c-bf38-29862f71933e", "0f775602-ad8b-4bd2-8855-67d157d91815", "85a80542-e95e-497e-bd75-12cfa9b6776e", "5e20a93c-6046-485b-b102-b5fbae2be335", "a062be9e-44c1-4e12-a054-04321272eab8", "8fed7de6-f205-47e7-8654-f7577bb8e211",
                "fd0f236c-18c7-4f5e-94da-b9ebb4722d52", "33750206-6c2c-4e29-928e-f1cdc5bb2047", "27d78f0b-9ddd-4075-8c9a-13e0d198c0e4", "7c346380-ff4c-4d69-84eb-8afc2ec34e4c", "b6eb2478-b2fa-4869-953b-3d554aac4c42", "357b4337-b92d-4367-8230-f63b90ecfa4a", "3b4e755f-cfd8-4056-a3d8-fed4a72df5ea",
                "052c10d4-702b-414a-8c14-20589fd652cb", "778c0b08-7687-48ec-89c0-541c703a72f2", "8404592a-56fc-4b95-b7eb-2474cfb1e63e", "cdae2b57-a9ba-48c0-ab08-14283ba308b3", "d50d9fae-8e87-476f-96f8-13d7d09056d3", "06b7c6af-c298-4fd5-aee4-b9167e1ac6be", "050bb899-1c24-43a3-93ae-10b0415300e0",
                "ffce8951-73f0-40f5-acf2-e1e8f6138c0b", "023a2752-1b17-49e1-a83a-d60eb1119e8c", "591aeb07-d72f-436a-b684-b0efb070f6ac", "e27ea48a-e99c-4b33-8032-9ffb0b4024a6", "a4d2aea7-651e-40f9-b122-62305911c923", "5dfc161c-c17e-4acb-aa33-bb155dc19dec", "b0cef37a-7ad8-4b2e-a556-e914bb59d35b",
                "9c6a1ef0-bc90-4834-8939-adc6f9e933c1", "fe822ed5-e57d-47f7-91df-30605dc0454f", "80e0648b-3659-4ee3-9b82-c7f5450d41de", "761d453c-4d68-44ab-b45e-4f4f16615ef7", "1719e0d2-8c44-488b-a8fb-cbae787ca830", "45f13c7f-0a5b-4c75-a1f8-76a5d90781ef", "2561d680-956e-4a26-b5a2-ea27e7610ec6"
            };

            // The list is read row by row: row i becomes y, column j becomes x, and entry j + i*7
            // is used, e.g. index 24 gives i = 3, j = 3. Dictionary.Add throws on a duplicate key,
            // so this can run only once per instance.
            for (int i = 0; i < 7; ++i)
            {
                this._clusterIdTable.Add(i, new Dictionary<int, Guid>());
                for (int j = 0; j < 7; ++j)
                {
                    Guid clusterId = new Guid(testClusterGuids[j + i*7]);
                    this._clusterIdTable[i].Add(j, clusterId);
                    this._clusterCoordinateTable.Add(clusterId, new Point2(j, i));
                }
            }
        }

        public Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> GetAreas(Guid clusterId, byte[] areas)
        {
            // The cluster is fetched once up front; its GetAreaType decides which branch each kept
            // area takes.
            ClusterCache cluster = MapSystem.MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId);

            Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> result =
                new Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>();

            foreach (byte areaIndex in areas)
            {
                // The seed depends only on the cluster id and area index, so the same inputs
                // replay the same sequence and the same keep or skip choices every call; names and
                // levels use UnityEngine.Random instead and change from call to call.
                int clusterSeed = CommonMathUtils.GetHashInt(clusterId, areaIndex);
                System.Random rand = new System.Random(clusterSeed);

                // Roughly one area in ten passes; skipped areas get no key in the result at all.
                if (rand.NextDouble() < .9)
                {
                    continue;
                }

                Dictionary<byte, NewGalaxyObjectCommon> galaxyObjectDictionary = new Dictionary<byte, NewGalaxyObjectCommon>();
                // The dictionary is added before the type check, so kept areas of other types
                // still appear with an empty dictionary. A repeated area index gets the same seed,
                // passes again and makes Add throw.
                result.Add(areaIndex, galaxyObjectDictionary);
                switch (cluster.GetAreaType(areaIndex))
                {
                    case AreaType.DIVISION_PLANET:
                        // Each planet is kept with a 25% chance drawn from the same seeded
                        // sequence after the area draw, so the order of draws fixes which planets
                        // appear.
                        foreach (int planetIndex in ClusterLogic.GetPlanetsIndices(clusterSeed))
                        {
                            if(rand.NextDouble() > .25)
                            {
                                continue;
                            }
                            // The int overload of Random.Range excludes its upper bound, so levels
                            // here are 1 to 9.
                            NewGalaxyObjectCommon commonData = new NewGalaxyObjectCommon()
                            {
                                Name = "RandomDood_" + Random.Range(0, 1f),
                                Type = (byte)1,
                                SubType = (byte)0,
                                Level = (byte)Random.Range(1, 10)
                            };
                            galaxyObjectDictionary.Add((byte)planetIndex, commonData);
                        }
                        break;
                    case AreaType.BATTLE_CENTER:
                        /*
                         * Each battle center 50% chance to have an NPC base
                         * 8 seems to be the absolute immediate center of the field from testing
                         */
                        if(rand.NextDouble() <= .5)
                        {
                            // Put alliance in BC
                            NewGalaxyObjectCommon commonData = new NewGalaxyObjectCommon()
                            {
                                Name = "RandomAlliance_" + Random.Range(0, 1f),
                                Type = (byte)2,
                                SubType = (byte)0,
                                Level = (byte)Random.Range(5, 10)
                            };
                            // Key 255 holds the alliance entry apart from the planet and station
                            // keys below.
                            galaxyObjectDictionary.Add((byte)255, commonData); // Lazy identifier

                            // Put planets where all NPC bases generally are
                            for(int planetIndex = 8; planetIndex < 12; ++planetIndex)
                            {
                                commonData = new NewGalaxyObjectCommon()
                                {
                                    Name = "mmmmmmmmmm",
                                    Type = (byte)1,
                                    SubType = (byte)0,
                                    Level = (byte)Random.Range(1, 10)
                                };
                                // Random.Range(2, 4) yields 2 or 3, so keys are 16 or 24, 18 or
                                // 27, 20 or 30, and 22 or 33; these eight candidates are all
                                // distinct and none equals 8, 12 or 255, so the Adds in this
                                // branch never collide.
                                galaxyObjectDictionary.Add((byte)(planetIndex * Random.Range(2, 4)), commonData);
                            }

                            // Put global exits where they exist for sure
                            NewGalaxyObjectCommon commonData1 = new NewGalaxyObjectCommon()
                            {
                                Name = "station" + Random.Range(0, 1f),
                                Type = (byte)3,
                                SubType = (byte)0,
                                Level = (byte)Random.Range(1, 10)
                            };
                            // Keys 8 and 12 lie below the planet keys from the loop, and SubType 0
                            // or 1 tells the two stations apart.
                            galaxyObjectDictionary.Add((byte)8, commonData1); // Central

                            NewGalaxyObjectCommon commonData2 = new NewGalaxyObjectCommon()
                            {
                                Name = "station" + Random.Range(0, 1f),
                                Type = (byte)3,
                                SubType = (byte)1,
                                Level = (byte)Random.Range(1, 10)
                            };
                            galaxyObjectDictionary.Add((byte)12, commonData2);
                        }
                        break;
                    default:
                        break;
                }
            }

            // Maps each kept area index to its own dictionary of slot index to generated object.
            return result;
        }

    }
}
