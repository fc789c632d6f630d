/*
 * Holds a reward's type and amount, built empty, copied from a RewardData, or set directly from
 * the two values.
 */
using CommonData;
using CommonData.TypeEnums;

namespace LpClient.ChestReward
{
	public class ChestRewardWrapper
	{
		public int Amount { get; set; }
		public RewardType RewardType { get; set; }

		public ChestRewardWrapper()
		{
		}

		public ChestRewardWrapper(RewardData reward)
		{
			Amount = reward.Amount;
			RewardType = reward.RewardType;
		}

		public ChestRewardWrapper(RewardType rewardType, int amount)
		{
			RewardType = rewardType;
			Amount = amount;
		}
	}
}
