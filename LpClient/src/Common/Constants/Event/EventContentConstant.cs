using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    /// <summary>
    /// Constants
    /// </summary>
    public class EventContentConstant : ConfigBase
    {

        /// <summary>
        /// Links one event content to a building layout and a unit layout by their string ids.
        /// </summary>
        public EventContentConstant()
        {
        }

        /// <summary>
        /// The content identifier.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// The building layout identifier. Refers to <see cref="EventLayoutConstant"/> id value.
        /// </summary>
        public string BuildingLayoutId { get; set; }

        /// <summary>
        /// The unit layout identifier. Refers to <see cref="UnitLayoutConstant"/> id value.
        /// </summary>
        public string UnitLayoutId { get; set; }
    }
}
