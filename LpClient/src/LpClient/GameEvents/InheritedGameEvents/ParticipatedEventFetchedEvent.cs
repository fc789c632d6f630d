/*
 * Wraps an array of event data in a public field; the constructor stores the array it is given.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class ParticipatedEventFetchedEvent : GameEvent
    {
        public ParticipatedEventFetchedEvent(EventDataCommon[] eventDataCommons)
        {
            EventDataCommons = eventDataCommons;
        }

        public EventDataCommon[] EventDataCommons;
    }
}
