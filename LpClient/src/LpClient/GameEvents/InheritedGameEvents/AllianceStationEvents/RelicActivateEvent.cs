/*
 * Describes a relic to activate by id, type and level; all three are set in the constructor and
 * cannot be changed from outside afterward.
 */
using System;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class RelicActivateEvent: NetworkHandlingGenericEvent
    {
        public RelicType Relic { get; private set; }
        public Guid RelicId { get; private set; }

        public int Level { get; private set; }

        public RelicActivateEvent(Guid relicId, RelicType relicType, int level)
        {
            Relic = relicType;
            Level = level;
            RelicId = relicId;
        }
    }
}
