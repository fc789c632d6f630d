// Part of the game-server stand-in: the loot that the player's captured planets yield over time, which
// a loot ship of each resource brings to the station (RedeemCaptureLoot): the loot of the captures of
// that resource since its ship last came, by the game's own loot rule, up to the station's storage.
using System;
using System.Linq;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        partial void RegisterLootDeliveryOperations()
        {
            _operations[MessageSubCode.RedeemCaptureLoot] = r => RedeemCaptureLoot(DateTimeToStringConverter.GetDateTime((string)r.Parameters[(byte)ParameterCode.GameDay]), (LootShipType)(byte)r.Parameters[(byte)ParameterCode.LootShipType]);
        }

        object RedeemCaptureLoot(DateTime redeemTime, LootShipType type)
        {
            var captured = _state.Captured;
            var ship = (captured.LootShips ?? new LootShipCommon[0]).FirstOrDefault(s => s.LootShipType == (int)type);
            if (ship == null)
            {
                throw new RefusedException(ErrorCode.InvalidParameters);
            }
            var loot = (captured.PlayerCaptureds ?? new PlayerCapturedCommon[0]).Cast<ICapturedData>().Concat(captured.BotsCaptureds ?? new BotsCapturedCommon[0])
                .Where(c => c.CaptureLootType == (int)type)
                .Sum(c => LootCalculator.GetLootFromCaptured(c, redeemTime, ship.LastDelivered));
            var player = _state.Player;
            var room = ResourceLogic.GetResource(CollectorCalculator.GetMaxPlayerStorage(_state.Buildings) - player.GetResources(), type);
            var gained = Math.Max(0, Math.Min(loot, room));
            var resources = player.GetResources();
            ResourceLogic.GainResource(resources, type, gained);
            player.Credit = resources.Credit;
            player.Plastic = resources.Plastic;
            player.Alloy = resources.Alloy;
            player.Exo = resources.Exo;
            ship.LastDelivered = redeemTime;
            return gained;
        }
    }
}
