/*
 * A daily reward with no payload, whose status is always NotVisible.
 */
namespace LpClient.DailyReward
{
    public class DailyInvisibleRewardData : DailyRewardDataBase
    {
        public DailyInvisibleRewardData() : base(Common.Enum.DailyRewardStatus.NotVisible)
        {
        }
    }
}
