/*
 * Empty base type for every event; Events dispatches on each event's concrete runtime type.
 */
namespace LpClient.GameEvents
{
    public class GameEvent
    {
    }
}
