/*
 * Signal with no data; the event type alone carries the meaning.
 */
namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class OwnBuildingsReceivedEvent : GameEvent {}
}
