namespace Common.Enum
{
    /// <summary>
    /// Sub types of an Npc object on the map (GalaxyObjectType.Npc).
    /// </summary>
    public enum NpcSubType : byte
    {
        BotsLab
    }
}
