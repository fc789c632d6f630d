/*
 * Top-level chest configuration holding the base reward sets and the list of chest types with
 * their slots.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ChestConstant : ConfigBase
    {
        public ChestConstant()
        { }

        public ChestBaseRewardConstant[] BaseRewards { get; set; }

        public ChestTypeConstant[] ChestTypes { get; set; }
    }
}
