// Part of the game-server stand-in: what scouting and attacking need in the one player's state: a
// drone building with its scout and normal drones (as build processes, full since the start), and a
// portal with a squad of two unit types ready to attack; and the other players' stations.
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        static partial void AddBattle(InitialDataCommon state, DateTime now)
        {
            var playerId = state.Player.Id;
            var droneBuildingId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a30");
            var portalId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a31");
            state.Buildings = state.Buildings.Concat(new[]
            {
                new BuildingCommon { Id = droneBuildingId, PlayerId = playerId, Type = (byte)BuildingType.Drone, Level = 1, PositionX = 6f, PositionY = 6f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = portalId, PlayerId = playerId, Type = (byte)BuildingType.Portal, Level = 1, SquadNumber = 1, PositionX = -6f, PositionY = 6f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
            }).ToArray();
            state.DroneBuildProcesses = new[]
            {
                new DroneBuildProcessCommon { BuildingId = droneBuildingId, Type = (int)DroneType.Scout, Count = 3, BuildStarted = now },
                new DroneBuildProcessCommon { BuildingId = droneBuildingId, Type = (int)DroneType.Normal, Count = 3, BuildStarted = now },
            };
            // A trained squad in the portal: three of each of two unit types.
            var units = (state.Units ?? new UnitCommon[0]).ToList();
            for (int i = 0; i < 6; i++)
            {
                units.Add(new UnitCommon
                {
                    Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a4" + i),
                    PlayerId = playerId,
                    DropshipId = portalId,
                    Type = (byte)(i < 3 ? UnitType.Fighter : UnitType.Tank),
                    Level = 1,
                    BuildTimeStamp = now,
                });
            }
            state.Units = units.ToArray();
        }

        // Another player's station, built as a player's is: his planet and town hall, and his
        // command center, the main building that an attack destroys to win.
        public static BuildingCommon[] Station(Guid playerId, DateTime now)
        {
            return new[]
            {
                new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = (byte)BuildingType.Planet, Level = 1, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = (byte)BuildingType.BuildingTownHall, Level = 1, PositionX = 0f, PositionY = 0f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = (byte)BuildingType.CommandCenter1, Level = 1, PositionX = 8f, PositionY = 0f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
            };
        }
    }
}
