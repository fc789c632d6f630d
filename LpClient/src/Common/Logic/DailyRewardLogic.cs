using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Utilities;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Logic
{
    /// <summary>
    /// Player can get a reward every day, and every 5th day he/she gets a chest. 
    /// When all 6 chests are collected by player, reward collecting restarts to 30 days. So after 30 days, player gets a new chest.
    /// 
    /// Rewards logic:
    /// Total rewards are divided to batches of 5. So in each batch there are 5 rewards. Last of these 5 is a chest. These batches are distributed to players in semi-random manner.
    /// Each day has a different multiplier, which is constant in every 
    /// macro cycle of 30 days. Batch number and a checksum of the player id form a shared seed which is used to randomize the batches.
    /// 
    /// Then the very first batch is given to player using the seed and multipliers. After that, when this batch has been provided, new is given.
    /// </summary>
    public class DailyRewardLogic
    {
        public const int BatchSize = 5;
        public const int BatchCount = 6;
        /// <summary>
        /// Zero-based index of the chest day within a batch, which is the fifth day.
        /// </summary>
        public const int BatchChestDay = 4;
        private readonly int _currentBatchPlanetLevel;
        private readonly IRandomGenerator _random;
        private readonly int _batchNumber;
        private RewardData[] _rewards;
        private readonly int _currentDay;
        private readonly RounderService _rounderService;

        public DailyRewardLogic(System.Guid playerId, DailyRewardCommon dailyReward, IRandomGenerator random) 
            : this(playerId, dailyReward.CurrentBatchPlanetLevel, dailyReward.CurrentDay, random)
        {
        }

        /// <summary>
        /// For unit tests etc. usage only
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="currentBatchPlanetLevel"></param>
        /// <param name="currentDay"></param>
        /// <param name="random"></param>
        public DailyRewardLogic(System.Guid playerId, int currentBatchPlanetLevel, int currentDay, IRandomGenerator random)
        {
            _currentBatchPlanetLevel = currentBatchPlanetLevel;
            _random = random;
            _currentDay = currentDay;
            // Integer division: days 0 to 4 are batch 0 and day 7 is batch 1.
            _batchNumber = currentDay/BatchSize;
            var seed = SolveSeedForRandom(playerId);
            // Adding the planet level means a different level gives a different roll for the same
            // batch.
            seed += currentBatchPlanetLevel;
            // The generator is seeded once here; every later draw advances it, so the rewards are
            // cached to keep results stable.
            _random.Initialize(seed);
            _rounderService = new RounderService();
        }

        public int ProgressDay
        {
            get
            {
                return _currentDay%TotalRewardDays;
            }
        }

        /// <summary>
        /// Total rewards given is BatchCount parameter times BatchSize parameter.
        /// </summary>
        public int TotalRewardDays => 30;
        
        /// <summary>
        /// Solves rewards to give for this batch. Seed is fixed to batch number, so it is deterministic: won't change
        /// in each call.
        /// </summary>
        public RewardData[] Rewards
        {
            get
            {
                if (_rewards == null)
                {
                    _rewards = SolveRewards();
                }
                return _rewards;
            }
        }

        public RewardData RewardForToday
        {
            get
            {
                // Only four rewards are generated, so the chest day at index 4 throws here.
                if (Rewards.Length > CurrentBatchDay)
                {
                    return Rewards[CurrentBatchDay];
                }
                throw new InvalidOperationException("Can not get rewards on day " + CurrentBatchDay);
            }
        }

        /// <summary>
        /// Days 0-4.
        /// </summary>
        public int CurrentBatchDay => _currentDay % BatchSize;

        /// <summary>
        /// Chest day refers to last day in every batch i.e. the days when player can get a chest.
        /// </summary>
        public static int GetDaysUntilRewardReset(int currentDay)
        {
            // Returns 1 to 5, never 0: day 4 gives 1 and day 5 gives 5.
            return BatchSize - (currentDay%BatchSize);
        }
        
        /// <summary>
        /// Chest reset day refers to the point when player can get new chest.
        /// </summary>
        public static int GetDaysUntilChestReset(int currentDay)
        {
            // Returns 1 to 30; day 29 gives 1.
            return BatchCount*BatchSize - (currentDay%(BatchCount*BatchSize)); 
        }

        /// <summary>
        /// Solves the chest day of the given chest number.
        /// </summary>
        /// <param name="chestNumber">Chest we want to check for. Must also be equal to BatchNumber.</param>
        /// <returns>Day when the chest can be collected.</returns>
        public int GetDayFromChestNumber(int chestNumber)
        {
            // Example: chest 2 is collected on day 14.
            return ((chestNumber + 1) * BatchSize) - 1;
        }

        /// <summary>
        /// Batch number modulo BatchCount. 0-5.
        /// </summary>
        public int CurrentChestNumber => GetChestNumber(_currentDay);

        public bool IsChestDay => IsChest(_currentDay);

        /// <summary>
        /// Static version for use only in contexts which do not have IRandomGenerator available. Otherwise, don't use.
        /// </summary>
        /// <param name="currentDay"></param>
        /// <returns></returns>
        public static int GetChestNumber(int currentDay)
        {
            var batchNumber = currentDay/BatchSize;
            return batchNumber%BatchCount;
        }

        public bool IsChest(int day)
        {
            var mod = day%BatchSize;
            return mod == BatchChestDay;
        }

        public ChestType[] ChestTypes => Config.Chests;

        public ChestType CurrentChestType => Config.Chests[_batchNumber%BatchCount];

        private DailyRewardConstant Config => Conf.Instance.DailyRewardConstant;

        private int SolveSeedForRandom(System.Guid playerId)
        {
            var crc = new Crc16();
            // don't use HashCode, is not deterministic in different machines
            var checkSum = crc.ComputeChecksum(playerId);
            checkSum += _batchNumber;
            return checkSum;
        }

        private RewardData[] SolveRewards()
        {
            var rewards = new List<RewardData>();

            var rewardChances = new List<RewardTypeConstant>();
            rewardChances.AddRange(from r in Config.RewardChances where _currentBatchPlanetLevel >= LevelLimitLogic.SolveResourceUnlockLevel(r.RewardType) select new RewardTypeConstant { RewardType = r.RewardType, Amount = r.Amount });

            // Four draws are made without replacement, so at least four unlocked reward types are
            // needed.
            if (rewardChances.Count < BatchChestDay)
            {
                throw new InvalidOperationException("Could not find enough potential resources with planet level " + _currentBatchPlanetLevel);
            }

            for (var i = 0; i < 4; i++)
            {
                var summedAmount = rewardChances.Sum(r => r.Amount);
                // The roll is 0 to the summed weight, inclusive, and the first type whose running
                // total reaches it wins. A roll of 0 picks the first type, which gives it one
                // extra chance.
                var rangeMax = _random.GetNext(0, summedAmount + 1);
                var rangeMin = 0;
                foreach (var rewardTypeConstant in rewardChances)
                {
                    rangeMin += rewardTypeConstant.Amount;
                    if (rangeMax <= rangeMin)
                    {
                        // calculate the reward amount
                        var amount = Config.RewardAmounts[_currentBatchPlanetLevel].RewardAmounts
                            .First(r => r.RewardType == rewardTypeConstant.RewardType).Amount;
                        amount = ApplyMultiplier(i, amount);

                        var rounded = _rounderService.GetRoundedToNearest(amount);
                        rewards.Add(new RewardData(rewardTypeConstant.RewardType, rounded));
                        // Removing the drawn type means no type repeats within a batch.
                        rewardChances.Remove(rewardTypeConstant);
                        break;
                    }
                }
            }

            return rewards.ToArray();
        }
        
        private int ApplyMultiplier(int i, int amount)
        {
            var multiplier = Config.Multipliers[i];
            var nextDouble = _random.GetNextDouble();
            // Picks a uniform multiplier between the min and max configured for that day slot,
            // then truncates the product toward zero.
            var multiplierAmount = multiplier.MultiplierMin + (multiplier.MultiplierMax - multiplier.MultiplierMin)*nextDouble;
            return (int) (amount*multiplierAmount);
        }
    }
}
