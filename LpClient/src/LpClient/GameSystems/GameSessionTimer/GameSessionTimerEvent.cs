/*
 * Holds the session's elapsed seconds and the seconds since the previous timer event, as filled in
 * by GameSessionTimer.
 */
using LpClient.GameEvents;

namespace LpClient.GameSystems.GameSessionTimer
{
    public class GameSessionTimerEvent : GameEvent
    {
        public GameSessionTimerEvent(float secondsFromSessionBegin, float deltaSecondsFromLastEvent)
        {
            SecondsFromSessionBegin = secondsFromSessionBegin;
            DeltaSecondsFromLastEvent = deltaSecondsFromLastEvent;
        }

        public float SecondsFromSessionBegin { get; set; }

        public float DeltaSecondsFromLastEvent { get; set; }
    }
}
