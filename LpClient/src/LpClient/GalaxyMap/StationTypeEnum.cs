using CommonData.TypeEnums;

namespace LpClient.GalaxyMap
{
    /// <summary>
    /// Station sub types the map treats specially. The refining point is the alliance sun: its
    /// upgrade changes the area's orbit slots, so the whole area is reloaded.
    /// </summary>
    public enum StationTypeEnum : byte
    {
        RefiningPoint = (byte)AllianceStationType.AllianceSun
    }
}
