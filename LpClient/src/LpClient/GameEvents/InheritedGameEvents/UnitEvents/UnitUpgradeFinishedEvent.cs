/*
 * Signal without data; listeners act on its type alone.
 */
namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitUpgradeFinishedEvent : GameEvent {}
}
