using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Radar push-notification ranges, as a list.
    /// </summary>
    public class RadarConstant : ConfigBase
    {
        public RadarConstant() { }

        /// <summary>
        /// List of sizes.
        /// Range for sending push notification about the event
        /// </summary>
        [XmlComment(Value = "Range for sending push notification about the event")]
        public int[] Range { get; set; }
    }
}
