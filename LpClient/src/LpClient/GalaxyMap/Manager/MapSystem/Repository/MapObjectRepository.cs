/*
 * Stores map galaxy objects in three nested dictionaries: cluster id, then area index, then slot
 * index. GetCluster, GetArea and GetMapObject build on each other, and each returns null as soon
 * as a level is missing. The remove and add-area methods use these lookups to do nothing when
 * their parent is absent. Int indices are cast to byte, which in the default unchecked context
 * keeps the low 8 bits, so area 260 is stored under key 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Repository
{
    public class MapObjectRepository : IMapObjectRepository
    {
        private readonly Dictionary<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>> _galaxyObjectsDictionary;

        public MapObjectRepository()
        {
            _galaxyObjectsDictionary = new Dictionary<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when clusterId is already present. The caller's
        /// dictionary is stored by reference, so later edits to it show up here.
        /// </summary>
        public void AddCluster(Guid clusterId, Dictionary<byte, Dictionary<byte, GalaxyObject>> clusterDictionary)
        {
            _galaxyObjectsDictionary.Add(clusterId, clusterDictionary);
        }

        public void RemoveObject(Guid clusterId, int areaIndex, int slotIndex)
        {
            // The lookup first lets a missing cluster, area or slot return quietly. The indexer
            // below would otherwise throw KeyNotFoundException for a missing cluster or area.
            var mapObject = GetMapObject(clusterId, areaIndex, slotIndex);
            if (mapObject == null)
            {
                return;
            }
            _galaxyObjectsDictionary[clusterId][(byte) areaIndex].Remove((byte) slotIndex);
        }

        public void RemoveCluster(Guid clusterId)
        {
            _galaxyObjectsDictionary.Remove(clusterId);
        }

        /// <summary>
        /// A missing cluster is ignored, and a duplicate area index throws from Dictionary.Add.
        /// </summary>
        public void AddArea(Guid clusterId, int areaIndex, Dictionary<byte, GalaxyObject> clusterDictionary)
        {
            var cluster = GetCluster(clusterId);
            if (cluster == null)
            {
                return;
            }
            cluster.Add((byte) areaIndex, clusterDictionary);
        }

        public void RemoveArea(Guid clusterId, int areaIndex)
        {
            var cluster = GetCluster(clusterId);
            if (cluster == null)
            {
                return;
            }
            cluster.Remove((byte) areaIndex);
        }

        /// <summary>
        /// Behaves exactly like AddCluster: it stores a whole cluster dictionary under clusterId
        /// and throws on a duplicate id.
        /// </summary>
        public void AddMapObject(Guid clusterId, Dictionary<byte, Dictionary<byte, GalaxyObject>> clusterDictionary)
        {
            _galaxyObjectsDictionary.Add(clusterId, clusterDictionary);
        }

        public Dictionary<byte, Dictionary<byte, GalaxyObject>> GetCluster(Guid clusterId)
        {
            Dictionary<byte, Dictionary<byte, GalaxyObject>> val;
            // TryGetValue leaves val null when the key is absent, so callers get null rather than
            // an exception.
            _galaxyObjectsDictionary.TryGetValue(clusterId, out val);
            return val;
        }

        public Dictionary<byte, GalaxyObject> GetArea(Guid clusterId, int areaIndex)
        {
            var cluster = GetCluster(clusterId);
            if (cluster == null)
            {
                return null;
            }
            Dictionary<byte, GalaxyObject> val;
            cluster.TryGetValue((byte)areaIndex, out val);
            return val;
        }

        public GalaxyObject GetMapObject(Guid clusterId, int areaIndex, int slotIndex)
        {
            var area = GetArea(clusterId, areaIndex);
            if (area == null)
            {
                return null;
            }
            GalaxyObject val;
            area.TryGetValue((byte)slotIndex, out val);
            return val;
        }

        /// <summary>
        /// Scans every object in the area and returns the first whose Data.TargetId matches, or
        /// null if none matches. The cost is linear in the area's size.
        /// </summary>
        public GalaxyObject GetMapObject(Guid clusterId, int areaIndex, Guid targetId)
        {
            var area = GetArea(clusterId, areaIndex);
            if (area == null)
            {
                return null;
            }
            var mapObject = area.Values.FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == targetId);
            return mapObject;
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller that modifies it changes the
        /// repository.
        /// </summary>
        public Dictionary<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>> GetAllClusters()
        {
            return _galaxyObjectsDictionary;
        }

        public void InitAccess()
        {
            
        }

        /// <summary>
        /// Only the outer dictionary is emptied, so inner dictionaries still held by callers keep
        /// their contents.
        /// </summary>
        public void PurgeRepository()
        {
            _galaxyObjectsDictionary.Clear();
        }
    }
}
