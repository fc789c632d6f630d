namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    /// <summary>
    /// Fixed slot indices of an alliance area: the alliance sits in slot 255, the relic overflow
    /// in 254 and the relic station in 253.
    /// </summary>
    public enum GalaxyObjectSlot : byte
    {
        Relic = 253,
        RelicOverflow = 254,
        Alliance = 255
    }
}
