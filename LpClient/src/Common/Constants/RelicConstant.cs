using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Placement rules for relics, plus the list of relic types.
    /// </summary>
    public class RelicConstant : ConfigBase
    {
        public RelicConstant() { }

        /// <summary>
        /// Minimum distance to another relic for new relic.
        /// </summary>
        public float BuildRadius { get; set; }
    
        /// <summary>
        /// In game distance to overflow relic around the alliance center
        /// </summary>
        public float OverflowRelicDistanceToAlliance { get; set; }

        /// <summary>
        /// Contains all types of relics.
        /// </summary>
        public RelicTypeConstant[] RelicTypes { get; set; }
    }
}
