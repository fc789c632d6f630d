/*
 * Holds one daily chest reward: its status, chest type, number and whether it is the final chest,
 * all set once in the constructor.
 */
using Common.Enum;
using CommonData.TypeEnums;

namespace LpClient.DailyReward
{
    public class DailyChestRewardData : DailyRewardDataBase
    {
        public ChestType ChestType { get; private set; }
        public int ChestNumber { get; private set; }
        public bool IsFinalChest { get; private set; }

        /// <summary>
        /// Status is the first argument here but the last in DailyResourceRewardData's constructor.
        /// </summary>
        public DailyChestRewardData(DailyRewardStatus status, ChestType chestType, int chestNumber, bool isFinalChest) : base(status)
        {
            ChestType = chestType;
            ChestNumber = chestNumber;
            IsFinalChest = isFinalChest;
        }
    }
}
