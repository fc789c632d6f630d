namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    /// <summary>
    /// Slot numbers with a meaning of their own: a relic in slot 254 is the overflow relic, and an
    /// alliance slot number of 255 means the object belongs to no alliance.
    /// </summary>
    public enum SpecialSlotType : byte
    {
        OverflowRelicSlot = (byte)GalaxyObjectSlot.RelicOverflow,
        NonAllianceSlot = 255
    }
}
