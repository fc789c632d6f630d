// Part of the game-server stand-in: the own station's buildings beyond the planet and the town hall
// (a credit collector full since the start, a credit storage to take its credits, the headquarters
// that stores the player's resources, a portal for units, a research lab whose level bounds the units' upgrades)
// its trainable unit types at their first level, and gems and resources for its constructions and upgrades.
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        static partial void AddStation(InitialDataCommon state, DateTime now)
        {
            var playerId = state.Player.Id;
            // Gems enough to complete a few constructions at once, and the resources of the
            // station's upgrades (buildings, units) beside its other jobs.
            state.Player.Gems += 300;
            state.Player.Credit += 1000;
            state.Player.Plastic += 1000;
            state.Buildings = state.Buildings.Concat(new[]
            {
                new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"), PlayerId = playerId, Type = (byte)BuildingType.CreditCollector, Level = 1, PositionX = 6f, PositionY = 0f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a21"), PlayerId = playerId, Type = (byte)BuildingType.CreditStorage, Level = 1, PositionX = -6f, PositionY = 0f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a23"), PlayerId = playerId, Type = (byte)BuildingType.Headquarters, Level = 1, PositionX = -7.5f, PositionY = -7.5f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a22"), PlayerId = playerId, Type = (byte)BuildingType.Barracks, Level = 1, PositionX = 0.5f, PositionY = 7.5f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a27"), PlayerId = playerId, Type = (byte)BuildingType.ResearchLab, Level = 1, PositionX = 7.5f, PositionY = -7.5f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
            }).ToArray();
            // The portal's trainable unit types, each at its first level.
            state.UnitUpgrades = new[] { UnitType.Healer, UnitType.BarrierProjector, UnitType.DamageDealerTierTwo, UnitType.DamageDealer1, UnitType.DamageDealer2, UnitType.DamageDealerDroid }
                .Select(type => new UnitUpgradeCommon { UnitType = (int)type, Level = 1, StartTime = now }).ToArray();
        }
    }
}
