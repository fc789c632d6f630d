using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Galaxy is split to multiple areas. This is mostly used for leveling range checks in finding new stations for the player. Also used for checking which object should be shown for an event instance.
    /// </summary>
    public class AreaConstant : ConfigBase
    {
        /// <summary>
        /// Slot number for alliance object on galaxy.
        /// </summary>
        public const byte DEFAULT_ALLIANCE_SLOT_NUMBER = 255;

        /// <summary>
        /// Slot number for alliance object on galaxy.
        /// </summary>
        public const byte ALLIANCE_OBJECT_GALAXY_SLOT_NUMBER = 255;

        /// <summary>
        /// Slot number for event object on galaxy.
        /// </summary>
        public const byte EVENT_OBJECT_GALAXY_SLOT_NUMBER = 0;

        /// <summary>
        /// Slot number for relic overflow.
        /// </summary>
        public const byte RELIC_OVERFLOW_SLOT = 254;

        /// <summary>
        /// Reserved slot numbers 253, 254 and 255 sit at the top of the byte range, and 0 is the
        /// event slot, so ordinary slots must avoid these values.
        /// </summary>
        public const byte ALLIANCE_CENTER_SLOT_NUMBER = 253;

        /// <summary>
        /// AreaGridSize and BigSlotCount come from the configuration XML.
        /// </summary>
        public AreaConstant()
        {
        }

        /// <summary>
        /// Size of one grid in planets.
        /// </summary>
        public int AreaGridSize { get; set; }

        /// <summary>
        /// Size of Big Slot.
        /// </summary>
        public int BigSlotCount { get; set; }

    }
}
