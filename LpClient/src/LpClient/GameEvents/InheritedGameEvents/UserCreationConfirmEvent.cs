/*
 * Carries a bool callback and a name, both read-only after construction, on top of the network
 * handling base.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class UserCreationConfirmEvent : NetworkHandlingEvent
    {
        public UserCreationConfirmEvent(Action<bool> callBack, string name)
        {
            CallBack = callBack;
            Name = name;
        }

        public Action<bool> CallBack { get; private set; }

        public string Name { get; private set; }
    }
}
