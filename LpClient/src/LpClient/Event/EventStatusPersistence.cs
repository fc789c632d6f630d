/*
 * Remembers on the device which events were marked done, as one comma-separated list of event ids
 * in persistent data. Marking appends the id unless it is already stored, and trims the oldest
 * entries so the list stays at most `MaxEventsToStore` long. `IsEventOn` is true for any event not
 * in that list.
 */
using LpClient.Utility.Generic;
using System;
using System.Linq;

namespace LpClient.Event
{
    public class EventStatusPersistence
    {
        private const string Key = "SavedEventStatuses";
        private const int MaxEventsToStore = 100;

        /// <summary>
        /// Adds the event to the stored list unless it is already there. When nothing is stored
        /// yet, the id becomes the whole list. Trimming runs before the append, so 100 stored ids
        /// become 99 plus the new one.
        /// </summary>
        public static void MarkEventDone(Guid eventId)
        {
            var savedEvents = PersistentData.LoadData<string>(Key);

            if (!string.IsNullOrEmpty(savedEvents))
            {
                savedEvents = TrimEventsSaved(savedEvents);
                // Checks the stored, untrimmed list; an id that was just trimmed away is still
                // found and not appended again.
                if (IsEventOn(eventId))
                {
                    savedEvents += "," + eventId;
                }
            }
            else
            {
                savedEvents = eventId.ToString();
            }

            PersistentData.SaveData(Key, savedEvents);
        }

        /// <summary>
        /// Removes ids from the front, the oldest appended, until fewer than `MaxEventsToStore`
        /// remain. It then joins the rest back with commas. For 100 entries, one is removed,
        /// leaving 99.
        /// </summary>
        private static string TrimEventsSaved(string eventsSaved)
        {
            string[] events = eventsSaved.Split(',');

            while (events.Length >= MaxEventsToStore)
            {
                var tmp = new System.Collections.Generic.List<string>(events);
                tmp.RemoveAt(0);
                events = tmp.ToArray();
            }


            for (int index = 0; index < events.Length; index++)
            {
                string s = events[index];
                if (index == 0)
                {
                    eventsSaved = s;
                }
                else
                {
                    eventsSaved += "," + s;
                }
            }

            return eventsSaved;
        }

        public static void Clear()
        {
            PersistentData.DeleteKey(Key);
        }

        /// <summary>
        /// True when the id is absent from the stored list, i.e. the event was never marked done or
        /// has been trimmed out.
        /// </summary>
        public static bool IsEventOn(Guid eventId)
        {
            Guid[] storedEvents = GetStoredEventIds();
            return !storedEvents.Contains(eventId);
        }

        private static Guid[] GetStoredEventIds()
        {
            var events = PersistentData.LoadData<string>(Key);

            if (string.IsNullOrEmpty(events))
            {
                return new Guid[0];
            }

            // Each comma-separated part is parsed with the `Guid` constructor.
            var ids = events.Split(',');
            var guids = ids.Select(e => new Guid(e)).ToArray();

            return guids;
        }
    }
}
