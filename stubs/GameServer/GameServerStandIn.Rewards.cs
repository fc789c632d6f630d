// Part of the game-server stand-in: the one player's rewards (daily reward, daily tasks, achievements,
// chests), the leaderboards and the shop, computed from the player's state with the client's own
// rules (Common.Logic) and kept in that state.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logic;
using Common.NetworkCodes;
using Common.Utilities;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        // The player's unopened chests (daily task chests and chests won as rewards).
        readonly List<ChestCommon> _chests = new List<ChestCommon>();

        public IList<ChestCommon> Chests
        {
            get { return _chests; }
        }

        partial void RegisterRewardOperations()
        {
            // A login on a later day than the last claimed reward finds the next day's reward.
            _operations[MessageSubCode.GetInitialData] = r =>
            {
                AdvanceDailyReward(DateTime.UtcNow);
                return _state;
            };
            _operations.Add(MessageSubCode.RedeemDailyReward, r => RedeemDailyReward(DateTime.UtcNow));
        }

        // The next reward day opens once the day's reward was claimed on an earlier date; a new batch
        // of five days starts with no reward claimed.
        void AdvanceDailyReward(DateTime now)
        {
            var daily = _state.DailyReward;
            var logic = new DailyRewardLogic(_state.Player.Id, daily, new RandomGenerator());
            var claimed = logic.IsChestDay ? daily.ChestsClaimed[logic.CurrentChestNumber] : daily.RewardsClaimed[logic.CurrentBatchDay];
            if (!claimed || daily.LastReceivedTime.Date >= now.Date)
            {
                return;
            }
            daily.CurrentDay++;
            if (daily.CurrentDay % DailyRewardLogic.BatchSize == 0)
            {
                daily.RewardsClaimed = new bool[daily.RewardsClaimed.Length];
                daily.CurrentBatchPlanetLevel = _state.Player.Level;
            }
            if (daily.CurrentDay % (DailyRewardLogic.BatchSize * DailyRewardLogic.BatchCount) == 0)
            {
                daily.ChestsClaimed = new bool[daily.ChestsClaimed.Length];
            }
        }

        // Today's reward of the batch, by the same roll the client makes; claimed once a day.
        object RedeemDailyReward(DateTime now)
        {
            var daily = _state.DailyReward;
            var logic = new DailyRewardLogic(_state.Player.Id, daily, new RandomGenerator());
            if (logic.IsChestDay || daily.RewardsClaimed[logic.CurrentBatchDay])
            {
                throw new RefusedException(ErrorCode.OperationInvalid);
            }
            var reward = logic.RewardForToday;
            GrantReward(reward.RewardType, reward.Amount);
            daily.RewardsClaimed[logic.CurrentBatchDay] = true;
            daily.LastReceivedTime = now;
            return true;
        }

        // Adds a reward to the player: resources, or unopened chests, or relics.
        void GrantReward(RewardType type, int amount)
        {
            var player = _state.Player;
            switch (type)
            {
                case RewardType.Credit: player.Credit += amount; break;
                case RewardType.Plastic: player.Plastic += amount; break;
                case RewardType.Alloy: player.Alloy += amount; break;
                case RewardType.Exo: player.Exo += amount; break;
                case RewardType.Gem: player.Gems += amount; break;
                case RewardType.Experience: player.TotalXP += amount; break;
                case RewardType.Score: player.Score += amount; break;
                case RewardType.Chest:
                    for (int i = 0; i < amount; i++)
                    {
                        _chests.Add(new ChestCommon { ChestId = Guid.NewGuid(), ChestType = ChestType.Normal, PlanetLevel = player.Level });
                    }
                    break;
                case RewardType.Relic:
                    _state.Relics = _state.Relics.Concat(Enumerable.Range(0, amount).Select(i => new RelicCommon { RelicId = Guid.NewGuid(), Level = player.Level })).ToArray();
                    break;
            }
        }
    }
}
