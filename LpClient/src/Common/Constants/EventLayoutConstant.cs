using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants
{
    /// <summary>
    /// EventLayoutConstant constants
    /// </summary>
    public class EventLayoutConstant : ConfigBase
    {
        /// <summary>
        /// Looked up by Id through Configuration.GetEventLayoutConstant, so ids must be unique to
        /// be found reliably.
        /// </summary>
        public EventLayoutConstant()
        {
        }

        /// <summary>
        /// The id of this layout, for example "Tutorial".
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The building layout of this layout.
        /// </summary>
        public BuildingLayoutConstant[] Buildings { get; set; }

        /// <summary>
        /// Distance for deployment circle.
        /// </summary>
        [XmlComment(Value = "Distance for deployment circle.")]
        public float Radius { get; set; }
    }
}
