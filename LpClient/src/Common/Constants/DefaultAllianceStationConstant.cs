/*
 * One station an alliance gets by default, given by its galaxy object type, station subtype,
 * galaxy slot number and starting level.
 */
using SubServerCommon.Utilities;
using CommonData.TypeEnums;


namespace Common.Constants
{
    public class DefaultAllianceStationConstant : ConfigBase
    {
        public DefaultAllianceStationConstant()
        { }
        
        public AllianceStationType SubType { get; set; }
        public GalaxyObjectType Type { get; set; }
        public int GalaxySlotNumber { get; set; }
        public int Level { get; set; }
    }
}
