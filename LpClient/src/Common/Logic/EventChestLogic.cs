/*
 * Picks the chest type an event sub-type awards for a given participant count. It reads that
 * sub-type's configured chest tiers and returns the tier with the largest requirement the count
 * still meets. When no tiers are configured or none is met, it falls back to Kral.
 */
using Common.Constants;
using Common.Constants.Event;
using CommonData;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;

namespace Common.Logic
{
    public class EventChestLogic
    {
        public static ChestType SolveChestType(EventSubType eventSubType, int participantCount)
        {
            EventSubTypeConstant eventConstant = Conf.Instance.GetEventSubTypeConstant(eventSubType);
            ChestType highestConstantChestType = ChestType.Kral;
            // -1 sits below any non-negative requirement, so a tier needing zero participants
            // still qualifies.
            int highestRequirement = -1;
            if (eventConstant.EventChests != null)
            {
                foreach (EventChestConstant eventChestConstant in eventConstant.EventChests)
                {
                    // The strict greater-than keeps the first listed tier when requirements tie;
                    // e.g. tiers needing 0, 5 and 10 with a count of 7 select the tier needing 5.
                    if (participantCount >= eventChestConstant.ParticipantCountNeeded && eventChestConstant.ParticipantCountNeeded > highestRequirement)
                    {
                        highestRequirement = eventChestConstant.ParticipantCountNeeded;
                        highestConstantChestType = eventChestConstant.ChestType;
                    }
                }
            }
            return highestConstantChestType;
        }
    }
}
