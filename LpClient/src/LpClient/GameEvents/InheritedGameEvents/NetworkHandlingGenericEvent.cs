/*
 * Holds two public callbacks: one taking a bool, the other taking an ErrorCode and a byte.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    using System;

    using Common.NetworkCodes;

    public class NetworkHandlingGenericEvent : GameEvent
    {
        public Action<bool> callBack;
        public Action<ErrorCode, byte> ReverseCallBack;
    }
}
