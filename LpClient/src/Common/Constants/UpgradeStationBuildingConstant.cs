/*
 * Upgrades one station building from the previous layout level. Only a building whose type and
 * level match BuildingType and PreviousLevel moves to NewLevel, so a level 2 entry with NewLevel 3
 * raises one such building.
 */
using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class UpgradeStationBuildingConstant : ConfigBase
    {
        public UpgradeStationBuildingConstant()
        { }

        public BuildingType BuildingType { get; set; }
        public int PreviousLevel { get; set; }

        [XmlComment(Value = "One building from the last level's layout with matching BuildingType and PreviousLevel defined here is upgraded to the new level.")]
        public int NewLevel { get; set; }
    }
}
