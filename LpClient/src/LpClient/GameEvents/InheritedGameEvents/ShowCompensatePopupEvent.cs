/*
 * Carries the missing resources, a message, an amount and a callback; only ResourceMissing is
 * read-only, while the other three keep public setters.
 */
using System;
using CommonData.SharedDataInterfaces;
namespace LpClient.GameEvents.InheritedGameEvents
{
    public class ShowCompensatePopupEvent : GameEvent
    {
        public ShowCompensatePopupEvent(IResourceGroup resourceMissing, string message, int amount, Action callBack)
        {
            Message = message;
            Amount = amount;
            CallBack = callBack;
            ResourceMissing = resourceMissing;
        }

        public IResourceGroup ResourceMissing { get; private set; }
        public string Message { get; set; }
        public int Amount { get; set; }
        public Action CallBack { get; set; }
    }
}
