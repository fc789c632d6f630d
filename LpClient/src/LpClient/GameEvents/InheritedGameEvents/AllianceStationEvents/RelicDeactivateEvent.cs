/*
 * Describes a relic to deactivate by id, type and level; all three are set in the constructor and
 * cannot be changed from outside afterward.
 */
using System;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class RelicDeactivateEvent: NetworkHandlingGenericEvent
    {
        public RelicType Relic { get; private set; }
        public Guid RelicId { get; private set; }
        public int Level { get; private set; }

        public RelicDeactivateEvent(Guid relicId, RelicType relic, int level)
        {
            Relic = relic;
            Level = level;
            RelicId = relicId;
        }
    }
}
