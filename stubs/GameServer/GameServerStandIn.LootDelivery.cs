// Part of the game-server stand-in: the loot that the player's captured planets yield over time, which
// a loot ship of each resource brings to the station (RedeemCaptureLoot): the loot of the captures of
// that resource since its ship last came, by the game's own loot rule, up to the station's storage.
// A won raid's loot ship brings the raid's chest (GameServerStandIn.Alliance.cs, RaidLoot), opened once
// for the contents the client's chest rules give it (RedeemChest of the raid source).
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
            // A raid's chest; other chests are the events' and the rewards'.
            var redeemChest = _operations[MessageSubCode.RedeemChest];
            _operations[MessageSubCode.RedeemChest] = r => (ChestSourceType)(int)r.Parameters[(byte)ParameterCode.ChestSourceType] == ChestSourceType.Raid
                ? RedeemRaidChest((Guid)r.Parameters[(byte)ParameterCode.LootShipId], (Guid)r.Parameters[(byte)ParameterCode.ChestId], (bool)r.Parameters[(byte)ParameterCode.RedeemChestDonations])
                : redeemChest(r);
        }

        object RedeemRaidChest(Guid lootShipId, Guid chestId, bool donateToAlliance)
        {
            if (!_raidRewards.TryGetValue(lootShipId, out var reward) || reward.ChestId != chestId || reward.IsRedeemed)
            {
                throw new RefusedException(ErrorCode.OperationInvalid);
            }
            if (!donateToAlliance)
            {
                foreach (var content in new ChestLogic(reward.ChestId, reward.PlanetLevel, reward.Won ? ChestType.RaidWinner : ChestType.RaidLoser).RewardsData)
                {
                    GrantReward(content.RewardType, content.Amount);
                }
            }
            reward.IsRedeemed = true;
            return true;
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
