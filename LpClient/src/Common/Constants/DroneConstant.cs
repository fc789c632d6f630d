using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// DroneConstant constants
    /// </summary>
    public class DroneConstant : ConfigBase
    {

        /// <summary>
        /// MaxCount is indexed by building level, so it needs one element for each level the
        /// building can reach.
        /// </summary>
        public DroneConstant()
        {
        }

        /// <summary>
        /// Gets or sets the build time seconds.
        /// </summary>
        /// <value>The build time seconds.</value>
        [XmlComment(Value = "Defines how long does it take to build a drone.")]
        public int BuildTimeSeconds { get; set; }

        /// <summary>
        /// Drone type.
        /// </summary>
        public DroneType DroneType { get; set; }

        /// <summary>
        /// Initial drone count at building level 1.
        /// </summary>
        public int InitialCount { get; set; }

        /// <summary>
        /// Maximum number of drones per building level.
        /// </summary>
        [XmlComment(Value = "Maximum number of drones per building level.")]
        public int[] MaxCount { get; set; }
    }
}
