namespace Common.Constants
{
    /// <summary>
    /// Reserved galaxy slot numbers of an alliance's object list (see AreaConstant).
    /// </summary>
    public enum SpecialSlotIndex : byte
    {
        /// <summary>
        /// The alliance's own object.
        /// </summary>
        AlliancePosition = AreaConstant.ALLIANCE_OBJECT_GALAXY_SLOT_NUMBER,
    }
}
