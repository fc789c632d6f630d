/*
 * Tracks which areas of one cluster were requested recently and holds the galaxy objects received
 * for each area. TryInitialize must run before any other member that uses the area table or the
 * object dictionary. It gives every area index an AreaCacheState, marks reserved indices with
 * their special type, and creates GalaxyObjectsDictionary. An area counts as requested while its
 * RequestDate is within its type's time-to-live, so resetting the date to DateTime.MinValue
 * expires it at once.
 */
using System;
using System.Collections.Generic;
using Common.Configurations;
using Common.Logic;
using Common.MathUtils;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

public class AreaCacheState
{
    /// <summary>
    /// Time-to-live for each area type, in seconds from the network constants, read once when the
    /// type initializes. An AreaType missing from this table makes Requested throw
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<AreaType, TimeSpan> TimeToLiveTable = new Dictionary<AreaType, TimeSpan>(new AreaTypeComparer())
    {
        {AreaType.Alliance, TimeSpan.FromSeconds(Common.Constants.Conf.Instance.NetworkConstant.AllianceAreaCacheExpiration)},
        {AreaType.Empty, TimeSpan.FromSeconds(Common.Constants.Conf.Instance.NetworkConstant.EmptyAreaCacheExpiration)},
        {AreaType.Event, TimeSpan.FromSeconds(Common.Constants.Conf.Instance.NetworkConstant.EventAreaCacheExpiration)},
        {AreaType.Normal, TimeSpan.FromSeconds(Common.Constants.Conf.Instance.NetworkConstant.NormalAreaCacheExpiration)},
        {AreaType.Relay, TimeSpan.FromSeconds(Common.Constants.Conf.Instance.NetworkConstant.RelayAreaCacheExpiration)}
    };

    public AreaType AreaType;
    public DateTime RequestDate;
    public int Hash;

    /// <summary>
    /// RequestDate starts at DateTime.MinValue, so a new area reads as not requested.
    /// </summary>
    public AreaCacheState(AreaType areaType, int hash)
    {
        AreaType = areaType;
        RequestDate = DateTime.MinValue;
        Hash = hash;
    }

    /// <summary>
    /// Example: with a 30 s time-to-live, a request 10 s ago gives true and one 40 s ago gives
    /// false.
    /// </summary>
    public bool Requested => DateTime.UtcNow - RequestDate < TimeToLiveTable[AreaType];
}
/// <summary>
/// Compares area types by plain equality and hashes them by the enum's byte value.
/// </summary>
public struct AreaTypeComparer : IEqualityComparer<AreaType>
{
    public bool Equals(AreaType x, AreaType y)
    {
        return x == y;
    }

    public int GetHashCode(AreaType enumType)
    {
        return (byte) enumType;
    }
}
public class ClusterCache
{
    public Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> GalaxyObjectsDictionary;
    private readonly object _locker;
    private readonly Dictionary<byte, AreaCacheState> _areaRequestTable = new Dictionary<byte, AreaCacheState>();

    public ClusterCache(Guid clusterId, Point2 coordinate)
    {
        ClusterId = clusterId;
        Coordinate = coordinate;
        _locker = new object();
    }

    public Guid ClusterId { get; private set; }

    public Point2 Coordinate { get; private set; }
    public byte[] EmptyAreaIndices { get; private set; }
    public byte[] AllianceAreaIndices { get; private set; }
    public byte[] EventAreaIndices { get; private set; }
    public byte[] RelayAreaIndices { get; private set; }
    public bool IsInitialized { get; private set; }
    public bool TriedToInitializeSurrounding { get; set; }

    /// <summary>
    /// The lock stops concurrent callers from building the table twice, and IsInitialized is set
    /// only after every table is filled. The reserved-area table must have entries for Empty,
    /// Alliance, Event and Relay, or its indexer throws.
    /// </summary>
    public void TryInitialize()
    {
        lock (_locker)
        {
            if (IsInitialized)
                return;

            var clusterLogicInstance = new Common.Logic.ClusterLogicInstance();
            var specialTypes = clusterLogicInstance.GetReservedAreaTable(ClusterId);
            EmptyAreaIndices = specialTypes[AreaType.Empty];
            AllianceAreaIndices = specialTypes[AreaType.Alliance];
            EventAreaIndices = specialTypes[AreaType.Event];
            RelayAreaIndices = specialTypes[AreaType.Relay];

            // Every index starts as Normal, with a hash derived from the cluster id and the index;
            // the loop below overwrites the type of reserved indices.
            for (var i = 0; i < GalaxyMapConfig.Instance.NumberOfAreasInCluster; i++)
                _areaRequestTable.Add((byte) i, new AreaCacheState(AreaType.Normal, CommonMathUtils.GetHashInt(ClusterId, i)));

            foreach (var kv in specialTypes)
                foreach (var areaIndex in kv.Value)
                    _areaRequestTable[areaIndex].AreaType = kv.Key;

            GalaxyObjectsDictionary = new Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>();
            IsInitialized = true;
        }
    }

    /// <summary>
    /// Drops all cached objects and expires every area so each will be requested again. It needs
    /// TryInitialize first, because the dictionary is null before that.
    /// </summary>
    public void ClearCache()
    {
        GalaxyObjectsDictionary.Clear();
        foreach (var areaCacheState in _areaRequestTable.Values)
            areaCacheState.RequestDate = DateTime.MinValue;
    }

    public int GetAreaHash(byte areaIndex)
    {
        return _areaRequestTable[areaIndex].Hash;
    }

    public AreaType GetAreaType(byte areaIndex)
    {
        return _areaRequestTable[areaIndex].AreaType;
    }

    public bool GetAreaRequestedState(byte areaIndex)
    {
        return _areaRequestTable[areaIndex].Requested;
    }

    public void SetAreaRequestedState(byte[] areaIndices, bool requested)
    {
        foreach (var areaIndex in areaIndices)
            SetAreaRequestedState(areaIndex, requested);
    }

    public AreaCacheState GetAreaCacheState(byte areaIndex)
    {
        return _areaRequestTable[areaIndex];
    }

    public void SetAreaRequestedState(byte areaIndex, bool requested)
    {
        _areaRequestTable[areaIndex].RequestDate = requested ? DateTime.UtcNow : DateTime.MinValue;
    }

    /// <summary>
    /// Takes an int and casts it to byte, so 256 maps to 0. Returns null when nothing is cached for
    /// the area.
    /// </summary>
    public Dictionary<byte, NewGalaxyObjectCommon> GetAreaCache(int areaIndex)
    {
        GalaxyObjectsDictionary.TryGetValue((byte) areaIndex, out var galaxyObjectsArea);
        return galaxyObjectsArea;
    }

    /// <summary>
    /// When the area has no cached objects this does nothing, and the request date stays as it is.
    /// </summary>
    public void ClearAreaCache(byte areaIndex)
    {
        var galaxyObjectsArea = GetAreaCache(areaIndex);
        if (galaxyObjectsArea == null)
            return;

        galaxyObjectsArea.Clear();
        GalaxyObjectsDictionary.Remove(areaIndex);
        _areaRequestTable[areaIndex].RequestDate = DateTime.MinValue;
    }

    /// <summary>
    /// Returns the area's position in AllianceAreaIndices, or byte.MaxValue when it is not an
    /// alliance area.
    /// </summary>
    public byte GetAllianceSlotNumber(byte areaIndex)
    {
        for (var i = 0; i < AllianceAreaIndices.Length; i++)
            if (AllianceAreaIndices[i] == areaIndex)
                return (byte) i;
        return byte.MaxValue;
    }
}
