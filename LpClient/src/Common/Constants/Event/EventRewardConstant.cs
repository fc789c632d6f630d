using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    /// <summary>
    /// Event reward medal constants.
    /// </summary>
    public class EventRewardConstant : ConfigBase
    {
        /// <summary>
        /// Holds the medal thresholds and the base reward sums per event sub-type.
        /// </summary>
        public EventRewardConstant()
        {
        }

        /// <summary>
        /// The medal constants.
        /// </summary>
        public EventRewardMedalConstant[] Medals { get; set; }

        /// <summary>
        /// The sub type constants of the reward base sums.
        /// </summary>
        public BaseRewardConstant[] BaseRewards { get; set; }
    }
}
