/*
 * Timing for station layout editing: an initial window, plus an extension for each change, up to a
 * maximum. With initial 60, extension 30 and max 120, one change gives 90 seconds and a second
 * gives 120.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class StationBuildingEditModeConstant : ConfigBase
    {
        public StationBuildingEditModeConstant()
        { }

        [XmlComment(Value = "Defines how many seconds edit time is extended when player modifies the layout. Time is never extended above MaxEditTimeSeconds.")]
        public int EditTimeExtensionsSeconds { get; set; }
        
        public int InitialEditTimeSeconds { get; set; }
        public int MaxEditTimeSeconds { get; set; }
    }
}
