/*
 * Maps each alliance action to its own int array, covering leader assignment, promotions and
 * demotions, kicks, raids, station work, donations and relic selling. The meaning of the ints is
 * not defined in this type. An action whose array is left unset stays null rather than empty.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class AlliancePermissionConstant : ConfigBase
    {
        public AlliancePermissionConstant()
        { }

        public int[] AssignLeader { get; set; }
        public int[] PromoteToOfficer { get; set; }
        public int[] PromoteToConstructor { get; set; }
        public int[] DemoteToConstructor { get; set; }
        public int[] DemoteToMember { get; set; }
        public int[] AcceptJoinRequest { get; set; }
        /// <summary>
        /// Kick rights are split by the rank of the member being removed, so officer, constructor
        /// and member each have a separate array.
        /// </summary>
        public int[] KickOfficer { get; set; }
        public int[] KickConstructor { get; set; }
        public int[] KickMember { get; set; }
        public int[] StartRaid { get; set; }
        public int[] UpgradeBuilding { get; set; }
        public int[] DeactivateStation { get; set; }
        public int[] ActivateStation { get; set; }
        public int[] EditStationLayout { get; set; }
        public int[] InitiateRepair { get; set; }
        public int[] InitiateHealStation { get; set; }
        public int[] DonateToStationConstruction { get; set; }
        public int[] DonateToStationUpgrade { get; set; }
        public int[] DonateToStationRepair { get; set; }
        public int[] HealStation { get; set; }
        public int[] SellRelic { get; set; }
    }
}
