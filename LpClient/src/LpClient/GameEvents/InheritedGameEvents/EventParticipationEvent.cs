/*
 * Carries a single event type in a public field set by the constructor.
 */
using CommonData.TypeEnums.Events;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class EventParticipationEvent : GameEvent
    {
        public EventType Type;

        public EventParticipationEvent(EventType type)
        {
            Type = type;
        }
    }
}
