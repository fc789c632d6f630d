/*
 * Describes one alliance event setup as an XML-serialized config entry: its event sub-type, relic
 * reward, event layout and a float reward multiplier, each set by the serializer after the
 * parameterless constructor runs.
 */
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using Common.Constants.Event;

namespace Common.Constants
{
    public class CustomAllianceEventConstant : ConfigBase
    {
        public CustomAllianceEventConstant()
        {
        }

        public EventSubType SubType { get; set; }

        public RelicRewardConstant RelicReward { get; set; }

        public EventLayoutConstant Layout { get; set; }

        public float RewardMultiplier { get; set; }
    }
}
