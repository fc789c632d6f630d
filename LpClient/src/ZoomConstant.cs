using SubServerCommon.Utilities;

/// <summary>
/// NOTE: Do not edit manually, please edit  \Config\PlayerConfig.xml instead.
/// </summary>
public class ZoomConstant : ConfigBase
{
    public ZoomConstant() { }

    public int DefaultBuildSceneZoom { get; set; }

    public int DefaultViewSceneZoom { get; set; }

    public int DefaultMapSceneZoom { get; set; }

    public int DefaultAttackSceneZoom { get; set; }

    public int MinBuildingZoom { get; set; }

    public int MaxBuildingZoom { get; set; }

    public int MinBuildingZoomSpring { get; set; }

    public int MaxBuildingZoomSpring { get; set; }

    public float BuildingZoomSpringTime { get; set; }

    public int MinMapZoom { get; set; }

    public int MaxMapZoom { get; set; }

    public int MinMapZoomSpring { get; set; }

    public int MaxMapZoomSpring { get; set; }

    public float MapZoomSpringTime { get; set; }

    public float MapBuildModeMaxZoom { get; set; }

    public float MapBuildModeMaxSpring { get; set; }

    public float MapBuildModeBoundWidth { get; set; }

    public float AttackFocuserSpeed { get; set; }

    public float GalaxyMapFocuserSpeed { get; set; }

    public float GalaxyMapFocuserTargetZoom { get; set; }

    public float MapObjectSearchFocuserSpeed { get; set; }

    public float MapObjectSearchFocuserTargetZoom { get; set; }

    public float ObjectFocuserSpeed { get; set; }

    public float ObjectFocuserTargetZoom { get; set; }

    public float AllianceEditModeFocuserTime { get; set; }

    public float RelicIntroductionFocuserSpeed { get; set; }

    public float MinFocuserTime { get; set; }

    public float MaxFocuserTime { get; set; }

    public float ZoomMultiplier { get; set; }
}
