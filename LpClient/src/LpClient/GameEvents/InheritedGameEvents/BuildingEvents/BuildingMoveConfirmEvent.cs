/*
 * Adds only the public AmountInHold field to the building and callback passed to the base; the
 * field stays zero until it is set.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingMoveConfirmEvent : BuildingManagementEvent
    {
        public int AmountInHold;
        public BuildingMoveConfirmEvent(BuildingCommon common, Action<bool, BuildingCommon> callBack)
            : base(common, callBack)
        {
        }
    }
}
