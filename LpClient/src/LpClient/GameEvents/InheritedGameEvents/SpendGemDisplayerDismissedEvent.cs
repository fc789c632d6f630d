/*
 * Data-free signal, identified solely by its type.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    public class SpendGemDisplayerDismissedEvent : GameEvent {}
}
