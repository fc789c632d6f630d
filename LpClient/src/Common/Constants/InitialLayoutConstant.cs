using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Constants
    /// </summary>
    public class InitialLayoutConstant : ConfigBase
    {
        /// <summary>
        /// Starting station, units and experience for a new player.
        /// </summary>
        public InitialLayoutConstant()
        {
        }

        /// <summary>
        /// The building layout that the player starts with.
        /// </summary>
        public BuildingLayoutConstant[] Buildings { get; set; }

        /// <summary>
        /// Instances of units that the player starts with.
        /// </summary>
        public UnitInstanceConstant[] Units { get; set; }

        /// <summary>
        /// Starting experience.
        /// </summary>
        public int Experience { get; set; }
    }
}
