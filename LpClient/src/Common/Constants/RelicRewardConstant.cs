/*
 * Pairs a relic type with an integer boost; CustomAllianceEventConstant uses it as the relic
 * reward of an alliance event.
 */
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;

namespace Common.Constants
{
    public class RelicRewardConstant : ConfigBase
    {
        public RelicRewardConstant()
        {
        }

        public RelicType RelicType { get; set; }

        public int Boost { get; set; }
    }
}
