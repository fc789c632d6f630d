/*
 * Holds a create-player flag and a bool callback; the parameterless constructor leaves them as
 * false and null for callers to fill.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class GameStartEvent : NetworkHandlingEvent
    {
        public bool CreatePlayer;
        public Action<bool> CallBack;

        public GameStartEvent() { }

        public GameStartEvent(bool createPlayer, Action<bool> callBack)
        {
            CreatePlayer = createPlayer;
            CallBack = callBack;
        }
    }
}
