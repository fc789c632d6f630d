/*
 * Carries a portal id that is read-only after construction, and sets the inherited CallBack field
 * in its constructor.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class UnitClearEvent : BarrackUnitManagementEvent
    {
        public UnitClearEvent(Guid portalId, Action<bool> callBack)
        {
            PortalId = portalId;
            CallBack = callBack;
        }

        public Guid PortalId { get; private set; }
    }
}
