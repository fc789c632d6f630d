using CommonData.TypeEnums;

namespace LpClient.Tutorial.TUT_Extensions
{
    /// <summary>
    /// Building type codes as the byte BuildingCommon.Type holds them, for the tutorial steps that
    /// pick buildings by kind.
    /// </summary>
    public static class EntityType
    {
        public const byte Den = (byte)BuildingType.Den;
        public const byte EventChest = (byte)BuildingType.EventChest;
    }
}
