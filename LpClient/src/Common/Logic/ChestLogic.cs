/*
 * Rolls a chest's contents once, in the constructor, from the chest type's slots and the base
 * rewards for the planet level. Each slot draws one chance and walks its entries with a running
 * sum, picking at most one reward. Locked resources are swapped through ResourceLogic, and the
 * base amount is scaled by the slot multiplier and a random factor before rounding. RewardsData
 * and GetRewardAmount read the results back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Utilities;
using CommonData;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Logic
{
    public class ChestLogic
    {
        private IRandomGenerator _randomGenerator;
        private readonly ChestTypeConstant _chestTypeConstant;
        private readonly ChestBaseRewardConstant _baseReward;
        private readonly int _planetLevel;
        private readonly RounderService _rounderService;
        private readonly List<RewardData> _contents = new List<RewardData>();

        /// <summary>
        /// planetLevel indexes BaseRewards directly, and the generator is created from chestId
        /// before the contents are solved. Assigning RandomGenerator later does not change contents
        /// already rolled.
        /// </summary>
        public ChestLogic(Guid chestId, int planetLevel, ChestType chestType)
        {
            var chestConstant = Conf.Instance.ChestConstant;
            _chestTypeConstant = chestConstant.ChestTypes.FirstOrDefault(c => c.ChestType == chestType);
            _baseReward = chestConstant.BaseRewards[planetLevel];
            _planetLevel = planetLevel;
            _rounderService = new RounderService();
            RandomGenerator = Common.Utilities.RandomGenerator.GetNewInstance(chestId);
            SolveChestContents();
        }

        public IRandomGenerator RandomGenerator
        {
            get { return _randomGenerator; }
            set
            {
                if (value == null)
                    throw new ArgumentException("Can't replace random generator with null");
                _randomGenerator = value;
            }
        }

        private void SolveChestContents()
        {
            foreach (var slot in _chestTypeConstant.Slots)
            {
                // Example: entries of 30, 50 and 20 with a draw of 40. The check 40 ≤ 30 fails,
                // and 40 ≤ 80 picks the second entry. If a picked entry has no replacement or no
                // base reward, the loop goes on, and later entries still match because the sum
                // only grows. A slot can also add nothing.
                var chance = _randomGenerator.GetNext(0, 100);
                var chanceSum = 0;
                foreach (var reward in slot.SlotContentChances)
                {
                    if (chance <= reward.Amount + chanceSum)
                    {
                        var chestRewardType =
                            ResourceLogic.ReplaceLockedResources(slot.SlotContentChances, reward.RewardType, _planetLevel);
                        if (chestRewardType.HasValue)
                        {
                            var rewardTypeConstant =
                                _baseReward.BaseRewardTypes.FirstOrDefault(b => b.RewardType == chestRewardType.Value);
                            if (rewardTypeConstant != null)
                            {
                                // Example: a base of 100 with slot multiplier 1.5 gives 150;
                                // Convert.ToInt32 rounds halves to even.
                                var rewardAmount = Convert.ToInt32(rewardTypeConstant.Amount * slot.Multiplier);
                                rewardAmount = ApplyMultiplierToResources(rewardAmount);
                                rewardAmount = _rounderService.GetRoundedToNearest(rewardAmount);
                                var rewardData = new RewardData(chestRewardType.Value, rewardAmount);
                                _contents.Add(rewardData);
                                break;
                            }
                        }
                    }
                    chanceSum += reward.Amount; //Now takes chance from previous attempt too
                }
            }
        }

        /// <summary>
        /// The multiplier is 1 plus (cap − 1) times the generator's double. For example, cap 2 and
        /// a draw of 0.5 give 1.5, so 150 becomes 225.
        /// </summary>
        private int ApplyMultiplierToResources(int resourceAmount)
        {
            const float startingMultiplier = 1;
            var multiplierCap = _baseReward.Multiplier;
            var multiplierRange = multiplierCap - startingMultiplier;
            var randomDouble = RandomGenerator.GetNextDouble();
            var multiplierOffset = (float) (multiplierRange * randomDouble);
            var multiplier = startingMultiplier + multiplierOffset;
            return Convert.ToInt32(resourceAmount * multiplier);
        }

        /// <summary>
        /// Builds a new array on every read.
        /// </summary>
        public RewardData[] RewardsData => _contents.ToArray();

        public int AllianceGemDonation => _chestTypeConstant.GemDonation;

        /// <summary>
        /// Sums every entry of the type, since several slots can roll the same reward; gives 0 when
        /// there is none.
        /// </summary>
        public int GetRewardAmount(RewardType rewardType)
        {
            var containerContents = _contents.Where(r => r.RewardType == rewardType);
            var sum = 0;
            foreach (var reward in containerContents)
                sum += reward.Amount;
            return sum;
        }
    }
}
