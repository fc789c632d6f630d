/*
 * An overseer campaign target: its level, distance, chest reward, base layout, the combat
 * modifiers locked for the fight, and a flag to hide retreat.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants.Campaign
{
    public class OverseerTargetConstant : ConfigBase
    {
        public OverseerTargetConstant()
        { }
        
        public int Level { get; set; }
        public int Distance { get; set; }
        public ChestType Reward { get; set; }
        public LayoutConstant Layout { get; set; }
        public CombatModifierType[] LockedModifiers { get; set; }
        public bool HideRetreat { get; set; }
    } 
}
