/*
 * Progress report for an event: a name, a subtype and a percentage.
 */
using CommonData.TypeEnums.Events;

namespace CommonData
{
    public class EventProgressData
    {
        private string _eventName;

        public EventProgressData(string eventName, EventSubType eventSubType, int progressPercentage)
        {
            EventName = eventName;
            EventSubType = eventSubType;
            ProgressPercentage = progressPercentage;
        }

        public EventSubType EventSubType { get; set; }
        /// <summary>
        /// The name has only a setter and is stored in _eventName, so it cannot be read back
        /// through public members.
        /// </summary>
        public string EventName
        {
            set
            {
                _eventName = value;
            }
        }

        /// <summary>
        /// The percentage is stored as given, with no clamping.
        /// </summary>
        public int ProgressPercentage { get; set; }
    }
}
