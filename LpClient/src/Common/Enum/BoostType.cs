namespace Common.Enum
{
    /// <summary>
    /// Byte codes of PersonalAllianceBoostCommon.Type. The planet cultivator boost speeds up building
    /// construction.
    /// </summary>
    public static class BoostType
    {
        public const byte PlanetCultivator = 0;
    }
}
