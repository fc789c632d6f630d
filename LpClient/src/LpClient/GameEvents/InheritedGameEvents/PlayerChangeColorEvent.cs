/*
 * Carries a color set and a bool callback; both have public setters, so handlers may replace
 * either after construction.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    using System;

    using CommonData.TypeEnums;


    public class PlayerChangeColorEvent : GameEvent
    {
        public PlayerChangeColorEvent(Action<bool> callBack, ColorSet colorSet)
        {
            CallBack = callBack;
            ColorSet = colorSet;
        }

        public Action<bool> CallBack { get; set; }
        public ColorSet ColorSet  { get; set; }
    }
}
