namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    /// <summary>
    /// Sub types of a bots object on the map; standard bots have sub type 0 and get no beacon.
    /// </summary>
    public enum GalaxyObjectBotSubType : byte
    {
        Standard = 0
    }
}
