/*
 * Links a chest type to the participant count needed for it; EventSubTypeConstant holds an array
 * of these for different participant counts.
 */
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;

namespace Common.Constants
{
    public class EventChestConstant : ConfigBase
    {
        public EventChestConstant()
        {
        }

        public ChestType ChestType { get; set; }

        public int ParticipantCountNeeded { get; set; }
    }
}
