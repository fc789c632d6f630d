/*
 * Carries a message, an amount and a parameterless callback, all with public setters so they can
 * change after construction.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class ShowSpendGemPopupEvent : GameEvent
    {
        public ShowSpendGemPopupEvent(string message, int amount, Action callBack)
        {
            Message = message;
            Amount = amount;
            CallBack = callBack;
        }

        public string Message { get; set; }
        public int Amount { get; set; }
        public Action CallBack { get; set; }
    }
}
