/*
 * Combat tutorial steps declared in order and implicitly numbered from zero.
 */
namespace LpClient.Combat.Tutorial
{
    public enum CombatTutorialStep
    {
        Deploy,
        Waypoint,
        TapCollector,
        TapEmp,
        PlaceEmp,
        TapTurret,
        TapPlanet
    }
}
