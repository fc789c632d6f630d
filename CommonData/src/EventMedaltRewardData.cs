/*
 * Pairs a medal type with its rewards; both are set only in the constructor.
 */
using CommonData.TypeEnums.Events;

namespace CommonData
{
    public class EventMedaltRewardData
    {
        public EventMedaltRewardData(EventMedalType medalType, RewardData[] rewards)
        {
            MedalType = medalType;
            Rewards = rewards;
        }

        public EventMedalType MedalType { get; private set; }

        public RewardData[] Rewards { get; private set; }
    }
}
