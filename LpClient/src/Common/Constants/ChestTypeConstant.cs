/*
 * One chest type: its ChestType value, a gem donation amount and the slots that make up the chest.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ChestTypeConstant : ConfigBase
    {
        public ChestTypeConstant()
        { }

        public ChestType ChestType { get; set; }

        public int GemDonation { get; set; }
        
        public ChestSlotConstant[] Slots { get; set; }
    }
}
