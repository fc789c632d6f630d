/*
 * Places one building in a layout by its type, X and Y position and level; AllianceStationConstant
 * uses arrays of these for its initial layout.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BuildingLayoutConstant : ConfigBase
    {
        public BuildingLayoutConstant()
        { }

        public BuildingType BuildingType { get; set; }
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public int Level { get; set; }
    }
}
