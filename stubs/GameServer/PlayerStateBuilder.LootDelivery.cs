// Part of the game-server stand-in's player state: two bots planets that the player captured, one
// yielding credits and one alloy over time, and the loot ship of each resource (a won player attack's
// capture yields plastic), which last came when they were captured.
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        static partial void AddLootDelivery(InitialDataCommon state, DateTime now)
        {
            var player = state.Player;
            state.Captured.BotsCaptureds = new[]
            {
                new BotsCapturedCommon { PlayerId = player.Id, BattleId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c01"), CaptureTime = now, CaptureLoot = 400, CaptureLootType = (int)LootShipType.Credit, CapturedClusterId = player.ClusterId, CapturedAreaId = 1 },
                new BotsCapturedCommon { PlayerId = player.Id, BattleId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c02"), CaptureTime = now, CaptureLoot = 300, CaptureLootType = (int)LootShipType.Alloy, CapturedClusterId = player.ClusterId, CapturedAreaId = 2 },
            };
            state.Captured.LootShips = new[]
            {
                new LootShipCommon { LootShipType = (int)LootShipType.Credit, LastDelivered = now },
                new LootShipCommon { LootShipType = (int)LootShipType.Alloy, LastDelivered = now },
                new LootShipCommon { LootShipType = (int)LootShipType.Plastic, LastDelivered = now },
            };
        }
    }
}
