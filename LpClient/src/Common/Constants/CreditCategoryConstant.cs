using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using Common.Enum;

namespace Common.Constants
{
    /// <summary>
    /// Constants
    /// </summary>
    public class CreditCategoryConstant : ConfigBase
    {
        /// <summary>
        /// A public parameterless constructor is required by XmlSerializer for every config class.
        /// </summary>
        public CreditCategoryConstant()
        {
        }

		/// <summary>
		/// Credit type of this category
		/// </summary>
		public CreditType CreditType { get; set; }
		
		/// <summary>
		/// What credits belong to this category (automatically assigned actual credit type)
		/// </summary>
		public string[] Members { get; set; }
    }
}
