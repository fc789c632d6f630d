/*
 * Holds one daily resource reward, with its reward type, amount and status set once in the
 * constructor; status is the last constructor argument.
 */
using Common.Enum;
using CommonData.TypeEnums;

namespace LpClient.DailyReward
{
    public class DailyResourceRewardData : DailyRewardDataBase
    {
        public RewardType RewardType { get; private set; }
        public int Amount { get; private set; }

        public DailyResourceRewardData(RewardType rewardType, int amount, DailyRewardStatus status) : base(status)
        {
            RewardType = rewardType;
            Amount = amount;
        }
    }
}
