/*
 * Push message naming a relic by id and type, plus a name; all three properties stay publicly
 * settable.
 */
using CommonData.TypeEnums;
using System;

namespace CommonData.PushMessageModels
{
    public class AllianceRelicPushMessage
    {
        public AllianceRelicPushMessage(Guid relicId, RelicType relicType, string name)
        {
            RelicId = relicId;
            RelicType = relicType;
            Name = name;
        }
        public Guid RelicId { get; set; }
        public RelicType RelicType { get; set; }
        public string Name { get; set; }
    }
}
