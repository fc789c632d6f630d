/*
 * One chest slot: a float multiplier and the reward types, with amounts, that can fill the slot.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ChestSlotConstant : ConfigBase
    {
        public ChestSlotConstant()
        { }

        public float Multiplier { get; set; }
        public RewardTypeConstant[] SlotContentChances { get; set; }
    }
}
