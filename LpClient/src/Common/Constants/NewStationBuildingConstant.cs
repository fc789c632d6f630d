/*
 * A building added by a station layout modification, given by its type and the level it starts at.
 */
using SubServerCommon.Utilities;
using CommonData.TypeEnums;

namespace Common.Constants
{
    public class NewStationBuildingConstant : ConfigBase
    {
        public NewStationBuildingConstant()
        { }
        
        public BuildingType BuildingType { get; set; }

        public int Level { get; set; }
    }   
}
