namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    /// <summary>
    /// Slot index of the relic overflow object in an alliance area.
    /// </summary>
    public enum RelicOverflowSlot : byte
    {
        Index = (byte)GalaxyObjectSlot.RelicOverflow
    }
}
