/*
 * Payload-free signal; its type alone tells listeners what happened.
 */
namespace LpClient.GameEvents.InheritedGameEvents.PlayerEvents
{
    public class OverseerGalaxyPositionShouldChangeEvent : GameEvent { }
}
