/*
 * Carries no data; firing it reaches only listeners registered for this exact type.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    public class AllianceDonationEffectEndEvent : GameEvent
    {
    }
}
