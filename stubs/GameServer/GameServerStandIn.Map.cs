// Part of the game-server stand-in: the galaxy map's other players and its clusters. Beside the one
// player the server holds seven others, each in a planet slot of one of the seven normal areas nearest the
// player's own (by turns at the player's level and a level above), each with his station among the
// players the server knows (to be scouted and attacked as the rival is); GetAreas shows them where they
// stand, in slots that nothing else holds, and the bots the server holds in the next normal area.
// GetClusters answers a cluster's eight neighbours from the state's clusters.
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
        static readonly Guid[] MapPlayerIds =
        {
            new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"), new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a21"), new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a22"),
            new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a23"), new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a24"), new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a25"),
            new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a26"),
        };
        static readonly string[] MapPlayerNames = { "Drifter", "Raider", "Nomad", "Corsair", "Wanderer", "Rover", "Ranger" };

        // The other players by where they stand: cluster, area, slot. Placed at the first GetAreas, when
        // the galaxy map's constants (which lay out the areas and their planet slots) are loaded.
        List<KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon>> _mapPlayers;

        public struct GalaxyPositionKey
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
                    Level = player.Level + i % 2,
                    Score = 100 * (i + 1) + 1,
                    TotalXP = player.TotalXP,
                    LastBoonUpdateTime = player.LastBoonUpdateTime,
                    LastCapturedTime = player.LastCapturedTime,
                    LastRingChangedTime = player.LastRingChangedTime,
                };
                _stations[MapPlayerIds[i]] = PlayerStateBuilder.Station(MapPlayerIds[i], player.LastBoonUpdateTime);
            }
            var getAreas = _operations[MessageSubCode.GetAreas];
            _operations[MessageSubCode.GetAreas] = r => WithMapPlayers(r, (AreaContainerCommon[])getAreas(r));
            _operations[MessageSubCode.GetClusters] = r => GetClusters((Guid)r.Parameters[(byte)ParameterCode.ClusterId]);
        }

        // The asked cluster's neighbours, north first and clockwise (as the client's Point2 turns),
        // Guid.Empty where the state holds none; a cluster the state does not hold is not found.
        Guid[] GetClusters(Guid clusterId)
        {
            var cluster = _state.Clusters.FirstOrDefault(c => c.ClusterId == clusterId);
            if (cluster == null)
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            var at = new Point2(cluster.PositionX, cluster.PositionY);
            return Enumerable.Range(0, 8).Select(direction => at.GetRelativeCoordinate(direction))
                .Select(p => _state.Clusters.Where(c => c.PositionX == p.x && c.PositionY == p.y).Select(c => c.ClusterId).FirstOrDefault())
                .ToArray();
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
                var here = MapPlayers().Concat(new[] { SoftBots }).Where(p => p.Key.ClusterId == clusterId && p.Key.AreaId == area.AreaId).ToList();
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

        // The bots the server holds (the bots' search looks for them in the normal areas' data): in
        // the first planet slot of the normal area nearest the player's after the other players'
        // areas, at the player's level, on the bots layout of that level.
        public KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon> SoftBots
        {
            get
            {
                var player = _state.Player;
                var area = NormalAreasNearest(player).Skip(MapPlayerIds.Length).First();
                var layout = Common.Constants.Conf.Instance.BotsConstant.BotsLayouts.Where(b => b.BotLevel <= player.Level).OrderByDescending(b => b.BotLevel).First();
                return new KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon>(
                    new GalaxyPositionKey { ClusterId = player.ClusterId, AreaId = (byte)area, Slot = (byte)ClusterLogic.GetPlanetsIndices(CommonMathUtils.GetHashInt(player.ClusterId, area))[0] },
                    new NewGalaxyObjectCommon { TargetId = new Guid(layout.Layout.Id), Type = (byte)GalaxyObjectType.Bots, SubType = (byte)Common.Enum.BotsObjectType.Bots, Level = (byte)player.Level });
            }
        }

        // The normal areas of the player's cluster but its own, nearest first (reserved areas hold
        // no players).
        static IEnumerable<int> NormalAreasNearest(PlayerCommon player)
        {
            var size = GalaxyMapConfig.Instance.ClusterSize_AreaUnit;
            var reserved = ClusterLogic.GetReservedAreaIds(player.ClusterId);
            return Enumerable.Range(0, GalaxyMapConfig.Instance.NumberOfAreasInCluster)
                .Where(area => area != player.AreaId && !reserved.Contains((byte)area))
                .OrderBy(area => Math.Max(Math.Abs(area % size - player.AreaId % size), Math.Abs(area / size - player.AreaId / size)))
                .ThenBy(area => area);
        }

        // The normal areas of the player's cluster nearest its own area, nearest first; each other
        // player stands in its area's first planet slot.
        List<KeyValuePair<GalaxyPositionKey, NewGalaxyObjectCommon>> MapPlayers()
        {
            if (_mapPlayers != null)
            {
                return _mapPlayers;
            }
            var player = _state.Player;
            var areas = NormalAreasNearest(player)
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
