using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;

namespace CommonData.TypeEnums.Events
{
    /// <summary>
    /// Event reward medal constant
    /// </summary>
    public class EventRewardMedalConstant : ConfigBase
    {

        /// <summary>
        /// A player gets the highest medal whose DamagePercentageNeeded is met, and that medal's
        /// multiplier scales the reward.
        /// </summary>
        public EventRewardMedalConstant()
        {
        }

        /// <summary>
        /// The type of the medal.
        /// </summary>
        public EventMedalType MedalType { get; set; }

        /// <summary>
        /// The damage percentage needed to receive this medal type.
        /// </summary>
        public int DamagePercentageNeeded { get; set; }

        /// <summary>
        /// The multiplier that is used in reward calculation if this is the highest medal of the player.
        /// </summary>
        public float RewardMultiplier { get; set; }
    }
}
