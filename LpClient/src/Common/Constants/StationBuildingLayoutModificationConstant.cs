/*
 * One step of a station layout: buildings added, and buildings upgraded from the previous level.
 * Steps build on each other, so a level's full layout is the initial layout with every step up to
 * that level applied.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;


namespace Common.Constants
{
    public class StationBuildingLayoutModificationConstant : ConfigBase
    {
        public StationBuildingLayoutModificationConstant()
        { }

        [XmlComment(Value = "New station buildings for this layout level. Layouts are incremental.")]
        public NewStationBuildingConstant[] NewStationBuildings { get; set; }
        
        [XmlComment(Value = "Station buildings upgraded from last level's layout. Layouts are incremental.")]
        public UpgradeStationBuildingConstant[] UpgradeStationBuildings { get; set; }
    }
}
