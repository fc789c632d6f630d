// Part of the game-server stand-in: the galaxy map's other players. Beside the one player the server
// holds two others, each in a planet slot of one of the two normal areas nearest the player's own (one
// at the player's level, one a level above), each with his station among the players the server knows
// (to be scouted and attacked as the rival is); GetAreas shows them where they stand, in slots that
// nothing else holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Configurations;
using Common.Logic;
using Common.MathUtils;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        static readonly Guid[] MapPlayerIds = { new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"), new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a21") };
        static readonly string[] MapPlayerNames = { "Drifter", "Raider" };

        // The other players by where they stand: cluster, area, slot. Placed at the first GetAreas, when
        // the galaxy map's constants (which lay out the areas and their planet slots) are loaded.
        List<KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon>> _mapPlayers;

        struct GalaxyPositionKey
        {
            public Guid ClusterId;
            public byte AreaId;
            public byte Slot;
        }

        // The other players the map shows, as this server knows them.
        public PlayerCommon[] MapPlayerCommons
        {
            get { return MapPlayerIds.Select(id => _players[id]).ToArray(); }
        }

        partial void RegisterMapOperations()
        {
            var player = _state.Player;
            for (int i = 0; i < MapPlayerIds.Length; i++)
            {
                _players[MapPlayerIds[i]] = new PlayerCommon
                {
                    Id = MapPlayerIds[i],
                    ClusterId = player.ClusterId,
                    Name = MapPlayerNames[i],
                    NameSuffix = 3 + i,
                    Credit = 1500,
                    Plastic = 1500,
                    Alloy = 500,
                    Level = player.Level + i,
                    TotalXP = player.TotalXP,
                    LastBoonUpdateTime = player.LastBoonUpdateTime,
                    LastCapturedTime = player.LastCapturedTime,
                    LastRingChangedTime = player.LastRingChangedTime,
                };
                _stations[MapPlayerIds[i]] = PlayerStateBuilder.Station(MapPlayerIds[i], player.LastBoonUpdateTime);
            }
            var getAreas = _operations[MessageSubCode.GetAreas];
            _operations[MessageSubCode.GetAreas] = r => WithMapPlayers(r, (AreaContainerCommon[])getAreas(r));
        }

        // Adds the other players standing in the asked areas of the asked cluster.
        AreaContainerCommon[] WithMapPlayers(ExitGames.Client.Photon.OperationRequest request, AreaContainerCommon[] containers)
        {
            if (containers == null)
            {
                return null;
            }
            var clusterId = (Guid)request.Parameters[(byte)ParameterCode.ClusterId];
            foreach (var area in containers.SelectMany(container => container.AreaCommons))
            {
                var here = MapPlayers().Where(p => p.Key.ClusterId == clusterId && p.Key.AreaId == area.AreaId).ToList();
                if (here.Count == 0)
                {
                    continue;
                }
                var objects = (SerializationMethods.Deserialize<NewGalaxyObjectContainerCommon[]>(area.GalaxyObjectBytes) ?? new NewGalaxyObjectContainerCommon[0]).ToList();
                objects.AddRange(here.Where(p => objects.All(o => o.Slot != p.Key.Slot))
                    .Select(p => new NewGalaxyObjectContainerCommon { Slot = p.Key.Slot, GalaxyObjectCommon = p.Value }));
                area.GalaxyObjectBytes = SerializationMethods.Serialize(objects.ToArray());
            }
            return containers;
        }

        // The normal areas of the player's cluster nearest its own area (reserved areas hold no
        // players), nearest first; each other player stands in its area's first planet slot.
        List<KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon>> MapPlayers()
        {
            if (_mapPlayers != null)
            {
                return _mapPlayers;
            }
            var player = _state.Player;
            var size = GalaxyMapConfig.Instance.ClusterSize_AreaUnit;
            var reserved = ClusterLogic.GetReservedAreaIds(player.ClusterId);
            var areas = Enumerable.Range(0, GalaxyMapConfig.Instance.NumberOfAreasInCluster)
                .Where(area => area != player.AreaId && !reserved.Contains((byte)area))
                .OrderBy(area => Math.Max(Math.Abs(area % size - player.AreaId % size), Math.Abs(area / size - player.AreaId / size)))
                .ThenBy(area => area)
                .Take(MapPlayerIds.Length)
                .ToArray();
            _mapPlayers = areas.Select((area, i) => new KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon>(
                new GalaxyPositionKey
                {
                    ClusterId = player.ClusterId,
                    AreaId = (byte)area,
                    Slot = (byte)ClusterLogic.GetPlanetsIndices(CommonMathUtils.GetHashInt(player.ClusterId, area))[0]
                },
                new NewGalaxyObjectCommon { TargetId = MapPlayerIds[i], Name = MapPlayerNames[i], Type = (byte)GalaxyObjectType.Player, Level = (byte)_players[MapPlayerIds[i]].Level }))
                .ToList();
            // Each other player stands where the map shows him.
            foreach (var placed in _mapPlayers)
            {
                _players[placed.Value.TargetId].AreaId = placed.Key.AreaId;
                _players[placed.Value.TargetId].GalaxySlotNumber = placed.Key.Slot;
            }
            return _mapPlayers;
        }
    }
}
