using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Station layout identified by an internal Id and a readable HumanId.
    /// </summary>
    public class LayoutConstant : ConfigBase
    {
        public LayoutConstant()
        {
        }

        /// <summary>
        /// Id of the layout. This is not user facing. This should not be translated.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The human readable identifier of the layout.
        /// </summary>
        public string HumanId { get; set; }

        /// <summary>
        /// The building layout.
        /// </summary>
        public BuildingLayoutConstant[] Buildings { get; set; }
    }
}
