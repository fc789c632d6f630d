using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;

namespace Common.Constants
{
    /// <summary>
    /// Configuration for a purchasable gem pack.
    /// </summary>
    public class GemPackConstant : ConfigBase
    {

        /// <summary>
        /// A purchasable gem pack; a sale pack points to the pack it replaces through
        /// ParentProductId.
        /// </summary>
        public GemPackConstant()
        {
        }

        /// <summary>
        /// The id of the product in the google Play store.
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// Amount of gems received from this product.
        /// </summary>
        public int GemAmount { get; set; }

        /// <summary>
        /// Name of the product for the player. 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// If this is a sale pack, refers to the product this replaces.
        /// </summary>
        public string ParentProductId { get; set; }

        /// <summary>
        /// If this is a sale pack, then this boolean is used for setting how long the sale is available.
        /// </summary>
        public bool IsSaleAvailable { get; set; }

        /// <summary>
        /// If this is a sale pack, then this number is used for showing the percentage off.
        /// </summary>
        public int PercentOff { get; set; }
    }
}
