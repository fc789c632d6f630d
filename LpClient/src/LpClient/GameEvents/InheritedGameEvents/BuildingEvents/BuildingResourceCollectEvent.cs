/*
 * Carries a resource amount with the building; both callbacks are optional and default to null, so
 * each must be checked for null before it is invoked.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingResourceCollectEvent : BuildingManagementEvent
    {
        public Action<GatherResourcesResultCommon> BonusAmountCallBack;
        public float ResourceAmount;

        public BuildingResourceCollectEvent(float amount, BuildingCommon common, Action<bool, BuildingCommon> callBack = null, Action<GatherResourcesResultCommon> bonusCallBack = null)
            : base(common, callBack)
        {
            ResourceAmount = amount;
            BonusAmountCallBack = bonusCallBack;
        }
    }
}
