using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Layout used for generating GSO constant for relic.
    /// </summary>
    public class RelicLayoutConstant : ConfigBase
    {
        /// <summary>
        /// Parameterless constructor needed for XML deserialization.
        /// </summary>
        public RelicLayoutConstant() { }

        /// <summary>
        /// Collection of buildings to be overlayed on relic.
        /// </summary>
        public BuildingLayoutConstant[] Buildings { get; set; }

        /// <summary>
        /// Contains definition of collections where modification is needed.
        /// </summary>
        public StationBuildingLayoutModificationConstant[] LayoutModifications { get; set; }
    }
}
