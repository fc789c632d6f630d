namespace Common.Enum
{
    public enum BotsObjectType
    {
        Normal,
        Overseer,
        CompletedBotsLab,
        Hidden,
        Bots = Normal,
    }
}
