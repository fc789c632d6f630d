using System;
using SubServerCommon.Utilities;

using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Minicomponent constants
    /// </summary>
    public class GalaxyObjectConstant : ConfigBase
    {
        /// <summary>
        /// Describes one object placed in the galaxy.
        /// </summary>
        public GalaxyObjectConstant()
        {
        }

        /// <summary>
        /// Gets or sets subtype of this galaxy object.
        /// For example base level of this planet or base object.
        /// </summary>
        /// <value>The type.</value>
        public GalaxyObjectType Type { get; set; }

        /// <summary>
        /// Gets or sets subtype of minicomponent.
        /// For example base level of this planet or base object.
        /// </summary>
        /// <value>The sub type.</value>
        public int SubType { get; set; }

        /// <summary>
        /// Level for the object.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Name for the galaxy object.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Slot this object should be placed. Zero value means random slot, and SlotNumberMax means the object is the alliance base.
        /// </summary>
        public int Slot { get; set; }
    }
}
