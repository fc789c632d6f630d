/*
 * Pairs a RewardType with an integer amount; chest, base reward and slot settings list these
 * pairs.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class RewardTypeConstant : ConfigBase
    {
        public RewardTypeConstant()
        { }

        public RewardType RewardType { get; set; }
        public int Amount { get; set; }
    }
}
