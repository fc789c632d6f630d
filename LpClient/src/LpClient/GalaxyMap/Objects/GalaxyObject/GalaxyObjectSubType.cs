namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    /// <summary>
    /// Sub types of a player object on the map; 0 is an ordinary player station.
    /// </summary>
    public enum GalaxyObjectSubType : byte
    {
        Normal = 0,
        Portal = 1
    }
}
