/*
 * Static rules for events. It maps each event sub-type to its category (Big, Alliance or Ffa)
 * through fixed arrays, and picks a random sub-type of a category from the same arrays. It builds
 * an event's building layout from configuration and finds its main building. It also decides from
 * configured lengths, health and radar requirements whether an event is over, won, or visible to a
 * player. ConvertToEventType is the shared lookup the visibility check relies on; it throws for
 * sub-types in none of the arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Constants.Event;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using SubServerCommon.Utilities;
using TimeProvider = SubServerCommon.Utilities.TimeProvider;

namespace Common.Logic
{
    public class EventLogic
    {
        /// <summary>
        /// These arrays are the only source for both random selection and category lookup, so a
        /// sub-type added here becomes selectable and classifiable at once.
        /// </summary>
        public static readonly EventSubType[] BigEvents = { EventSubType.Cluster };
        public static readonly EventSubType[] AllianceEvents = { EventSubType.Invasion, EventSubType.Warzone };
        public static readonly EventSubType[] FfaEvents = { EventSubType.ExposedShipment, EventSubType.DeepSpace };
        /// <summary>
        /// The custom arrays are empty, so they currently add no matches to the category lookups
        /// that read them.
        /// </summary>
        public static readonly EventSubType[] CustomFfaEvents = { };
        public static readonly EventSubType[] CustomBigEvents = { };
        public static readonly EventSubType[] CustomAllianceEvents = { };

        public static bool IsCustomAllianceEvent(EventSubType eventSubType)
        {
            return CustomAllianceEvents.Contains(eventSubType);
        }

        /// <summary>
        /// Looks up a custom alliance event entry by sub-type; when none exists, a fresh empty
        /// RelicRewardConstant is returned instead of null.
        /// </summary>
        public static RelicRewardConstant GetRelicReward(EventSubType eventSubType)
        {
            CustomAllianceEventConstant maybeConstant = Conf.Instance.EventConstant.CustomAllianceEvents.FirstOrDefault(e => e.SubType == eventSubType);
            if (maybeConstant != null)
            {
                return maybeConstant.RelicReward;
            }

            return new RelicRewardConstant();
        }

        /// <summary>
        /// Dispatches to the per-category picker; an undefined category throws.
        /// </summary>
        public static EventSubType GetRandomEvent(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Big:
                    return GetRandomBigEvent();
                case EventType.Ffa:
                    return GetRandomFfaEvent();
                case EventType.Alliance:
                    return GetRandomAllianceEvent();
                default:
                    throw new ArgumentOutOfRangeException(eventType.ToString(), eventType, null);
            }
        }

        public static EventSubType GetRandomBigEvent()
        {
            // Next's upper bound is exclusive, so the index covers the whole array; with one entry
            // the result is always Cluster.
            Random r = new Random();
            int index = r.Next(0, BigEvents.Length);
            EventSubType eventSubType = BigEvents[index];
            return eventSubType;
        }

        public static EventSubType GetRandomAllianceEvent()
        {
            Random r = new Random();
            int index = r.Next(0, AllianceEvents.Length);
            EventSubType eventSubType = AllianceEvents[index];
            return eventSubType;
        }

        public static EventSubType GetRandomFfaEvent()
        {
            Random r = new Random();
            int index = r.Next(0, FfaEvents.Length);
            EventSubType eventSubType = FfaEvents[index];
            return eventSubType;
        }

        /// <summary>
        /// Each known sub-type has its own main-building type; any other value throws.
        /// </summary>
        public static BuildingType ConvertEventMainBuilding(EventSubType eventSubType)
        {
            switch (eventSubType)
            {
                case EventSubType.Cluster:
                    return BuildingType.EventMainBuildingCluster;
                case EventSubType.ExposedShipment:
                    return BuildingType.EventMainBuildingExposedShipment;
                case EventSubType.DeepSpace:
                    return BuildingType.EventMainBuildingDeepSpace;
                case EventSubType.Invasion:
                    return BuildingType.EventMainBuildingInvasion;
                case EventSubType.Warzone:
                    return BuildingType.EventMainBuildingWarzone;
                default:
                    throw new ArgumentOutOfRangeException("eventSubType", eventSubType, null);
            }
        }

        /// <summary>
        /// Categories are checked in order Big, Alliance, Ffa, so the first array containing the
        /// sub-type decides. CustomFfaEvents is not consulted here.
        /// </summary>
        public static EventType ConvertToEventType(EventSubType eventSubType)
        {
            if (BigEvents.Contains(eventSubType) || CustomBigEvents.Contains(eventSubType))
            {
                return EventType.Big;
            }

            if (AllianceEvents.Contains(eventSubType) || CustomAllianceEvents.Contains(eventSubType))
            {
                return EventType.Alliance;
            }

            if (FfaEvents.Contains(eventSubType))
            {
                return EventType.Ffa;
            }

            throw new ArgumentException(eventSubType + " is not connected to any event type");
        }

        /// <summary>
        /// Builds the layout's buildings and asks MainBuildingResolver to choose the main one; an
        /// unknown content id yields an empty array passed to the resolver.
        /// </summary>
        public static IBuildingData SolveMainBuildingFromLayout(EventSubType eventSubType, string contentId)
        {
            BuildingCommon[] buildings = SolveBuildings(eventSubType, contentId);

            IBuildingData mainBuilding = MainBuildingResolver.GetMainBuilding(buildings.ToArray());
            return mainBuilding;
        }

        /// <summary>
        /// Finds the content entry by id under the sub-type's configuration and expands its
        /// referenced building layout into BuildingCommon records.
        /// </summary>
        public static BuildingCommon[] SolveBuildings(EventSubType eventSubType, string contentId)
        {
            EventSubTypeConstant eventConstant = Conf.Instance.GetSubEventConstant(eventSubType);
            EventContentConstant eventContentConstant =
                eventConstant.EventContents.FirstOrDefault(c => c.ContentId == contentId);

            if (eventContentConstant == null)
            {
                // A content id with no matching entry gives an empty array rather than an
                // exception.
                return new BuildingCommon[0];
            }

            EventLayoutConstant layoutConstant = Conf.Instance.GetEventLayoutConstant(eventContentConstant.BuildingLayoutId);
            List<BuildingCommon> result = new List<BuildingCommon>();
            // Ids come from the list index through GuidGenerator, so the same layout always
            // produces the same ids, and the building at position 2 gets the Guid built from 2.
            for (int i = 0; i < layoutConstant.Buildings.Length; i++)
            {
                BuildingLayoutConstant constant = layoutConstant.Buildings[i];
                result.Add(new BuildingCommon
                {
                    Id = GuidGenerator.CreateGuidFromInt(i),
                    Type = (byte)constant.BuildingType,
                    Level = (byte)constant.Level
                });
            }
            return result.ToArray();
        }

        public static bool IsEventDone(EventCommon eventCommon)
        {
            // Elapsed time is measured from StartTime to now in seconds, using
            // TimeProvider.Current.
            double secondsPassed = (TimeProvider.Current.UtcNow - eventCommon.StartTime).TotalSeconds;
            int eventLength = SolveEventLength((EventSubType)eventCommon.EventSubType);

            // The bound is inclusive: an event with a 3600-second length counts as done at exactly
            // 3600 seconds elapsed.
            if (secondsPassed >= eventLength)
            {
                return true;
            }

            return false;
        }

        private static int SolveEventLength(EventSubType eventSubType)
        {
            EventSubTypeConstant constant = Conf.Instance.GetEventSubTypeConstant(eventSubType);
            int eventLength = constant.EventLengthSeconds;
            return eventLength;
        }

        /// <summary>
        /// Only Big events use the sub-type, to read configured health; Ffa and Alliance rely on
        /// the instance flag already stored in the data.
        /// </summary>
        public static bool CheckIfEventWon(EventDataCommon eventData, EventSubType eventSubType)
        {
            switch (eventData.EventType)
            {
                case EventType.Big:
                    // A Big event counts as won only after it is done and its accumulated damage
                    // has reached at least the configured health.
                    if (eventData.IsDone)
                    {
                        EventSubTypeConstant constant = Conf.Instance.GetEventSubTypeConstant(eventSubType);
                        if (eventData.Damage >= constant.EventHealth)
                        {
                            return true;
                        }
                    }
                    return false;
                case EventType.Ffa:
                    return eventData.IsInstanceWon;
                case EventType.Alliance:
                    return eventData.IsInstanceWon;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A player without a radar never sees events. Alliance events depend only on alliance
        /// membership, whatever the radar level. Other events need the radar level to reach the
        /// sub-type's configured minimum.
        /// </summary>
        public static bool IsEventVisible(BuildingCommon radar, EventSubType eventSubType, bool isInAlliance)
        {
            if (radar == null)
            {
                return false;
            }

            EventType eventType = ConvertToEventType(eventSubType);
            if (eventType == EventType.Alliance)
            {
                return isInAlliance;
            }

            EventSubTypeConstant constant = Conf.Instance.GetEventSubTypeConstant(eventSubType);
            return radar.Level >= constant.RadarLevelNeeded;
        }
    }
}
