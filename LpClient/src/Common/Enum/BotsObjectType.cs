namespace Common.Enum
{
    public enum BotsObjectType
    {
        Normal,
        Overseer,
        CompletedBotsLab,
        /// <summary>
        /// Bots whose name and level are not shown.
        /// </summary>
        Hidden,
        Bots = Normal,
        // Overseers are the bots that carry a campaign beacon.
        Beacon = Overseer,
    }
}
