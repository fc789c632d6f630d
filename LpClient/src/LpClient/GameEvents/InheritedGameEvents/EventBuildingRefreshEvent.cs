/*
 * Holds an instance id and a callback taking a flag and an array of damage states; both are public
 * fields and can be reassigned after construction.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class EventBuildingRefreshEvent : GameEvent
    {
        public Guid InstanceId;
        public Action<bool, EventBuildingDamageStateCommon[]> CallBack;

        public EventBuildingRefreshEvent(Guid instanceId, Action<bool, EventBuildingDamageStateCommon[]> callBack)
        {
            InstanceId = instanceId;
            CallBack = callBack;
        }
    }
}
