/*
 * Reward entry of a RewardType and an amount, fixed by the constructor with no range check.
 */
using CommonData.TypeEnums;

namespace CommonData
{
    public class RewardData
    {
        public RewardData(RewardType rewardType, int amount)
        {
            RewardType = rewardType;
            Amount = amount;
        }

        public RewardType RewardType { get; private set; }

        public int Amount { get; private set; }
    }
}
