/*
 * Carries the dropship id, the completion time, the units to complete and their total gem cost,
 * all read-only after construction. TotalGems is a single integer for the whole array, and the
 * callback goes to the inherited CallBack field.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitSpeedUpEvent : BarrackUnitManagementEvent
    {
        public UnitSpeedUpEvent(Guid dropshipId, DateTime instantCompleteTime, UnitCreationCommon[] unitsToInstantComplete, int totalGems, System.Action<bool> callBack)
        {
            DropShipId = dropshipId;
            InstantCompleteTime = instantCompleteTime;
            UnitsToInstantComplete = unitsToInstantComplete;
            TotalGems = totalGems;
            CallBack = callBack;
        }

        public Guid DropShipId { get; private set; }

        public DateTime InstantCompleteTime { get; private set; }

        public UnitCreationCommon[] UnitsToInstantComplete { get; private set; }

        public int TotalGems { get; private set; }
    }
}
