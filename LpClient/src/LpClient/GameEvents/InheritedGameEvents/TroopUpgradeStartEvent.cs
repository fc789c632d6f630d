/*
 * Carries a bool callback and a color set, the same shape as PlayerChangeColorEvent; both
 * properties stay publicly settable.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    using System;

    using CommonData.TypeEnums;

    public class TroopUpgradeStartEvent : GameEvent
    {
        public TroopUpgradeStartEvent(Action<bool> callBack, ColorSet colorSet)
        {
            CallBack = callBack;
            ColorSet = colorSet;
        }

        public Action<bool> CallBack { get; set; }
        public ColorSet ColorSet  { get; set; }
    }
}
