/*
 * Keeps the client-side state for one event and fetches what is missing from the server. Event
 * details, status and shared participants sit in separate time-limited caches whose lifetimes come
 * from the network constants. The read methods hand back a cached value when `Get` returns
 * non-null, and otherwise send a request whose reply refills the cache before the caller's
 * callback runs. The player's own participation data and the event type are kept as plain
 * properties. `EventType` must be set, by `AddEventData` or a `ForceGetEventCommon` reply, before
 * `InstanceId`, `GetStatus` or any request that needs the instance id will work.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;
using Combat;
using Combat.Network.Requests.Events;
using Common.Constants;
using Common.Logic;
using Common.ClientRequests.Events;
using LpClient.GalaxyMap.Manager;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LpClient.Event
{
    public class EventDataCache 
    {
        /// <summary>
        /// Event details; when `Get` returns null, `ShouldGetDetails` is false and `GetEventCommon`
        /// goes to the server.
        /// </summary>
        private readonly CachedObject<EventCommon> _cachedEventCommon;
        private readonly CachedObject<EventStatusCommon> _cachedEventStatus;
        /// <summary>
        /// Participant list kept as a mutable `List` so `AddSharedParticipant` can append to the
        /// cached instance in place.
        /// </summary>
        private readonly CachedObject<List<SharedEventParticipantCommon>>
            _cachedSharedParticipants;

        public EventDataCache(Guid eventId)
        {
            EventId = eventId;
            var networkConstant = Conf.Instance.NetworkConstant;
            // Each event's data cache owns its invite cache, so friends marked as invited are
            // tracked per event id.
            EventInviteCache = new EventFriendInvitation.EventInviteCache(eventId);

            _cachedEventCommon = new CachedObject<EventCommon>(networkConstant.CachedEventCommonTtl);
            _cachedEventStatus = new CachedObject<EventStatusCommon>(networkConstant.CachedEventStatusTtl);
            _cachedSharedParticipants =
                new CachedObject<List<SharedEventParticipantCommon>>(networkConstant.CachedSharedEventParticipantsTtl);
        }

        public EventStatusCommon Status
        {
            get { return _cachedEventStatus.Get(); }
        }

        /// <summary>
        /// Null means the player has no participation data for this event; `RemoveParticipation`
        /// sets it back to null.
        /// </summary>
        public EventDataCommon EventDataCommon { get; private set; }

        public EventFriendInvitation.EventInviteCache EventInviteCache { get; private set; }

        public EventBuildingDamageStateCommon[] EventDamageStates { get; private set; }

        public bool IsParticipating
        {
            get { return EventDataCommon != null; }
        }

        public bool IsParticipatingAndNotDone
        {
            get { return EventDataCommon != null && !EventDataCommon.IsDone; }
        }

        /// <summary>
        /// Details are wanted only once the event itself is cached: free-for-all events always
        /// qualify, other types only while participating. For example, a cached alliance event with
        /// `EventDataCommon` null yields false.
        /// </summary>
        public bool ShouldGetDetails
        {
            get
            {
                var eventCommon = _cachedEventCommon.Get();

                if (eventCommon == null)
                {
                    return false;
                }

                // `EventType` on the common object is a byte, so the enum is cast for the
                // comparison.
                if (eventCommon.EventType == (byte) CommonData.TypeEnums.Events.EventType.FreeForAll)
                {
                    return true;
                }

                return IsParticipating;
            }
        }

        /// <summary>
        /// Nullable because it stays unset until participation data or the event details arrive.
        /// </summary>
        public EventType? EventType { get; private set; }

        public Guid EventId { get; private set; }

        /// <summary>
        /// Free-for-all events have a single shared instance addressed by the event id. Every other
        /// type uses the instance id from the player's participation data, so reading this without
        /// participation throws.
        /// </summary>
        public Guid InstanceId
        {
            get
            {
                if (!EventType.HasValue)
                {
                    throw new InvalidOperationException("Event type needs to be set before accessing instanceId");
                }

                Guid value;

                if (EventType.Value == CommonData.TypeEnums.Events.EventType.FreeForAll)
                {
                    value = EventId;
                }
                else
                {
                    if (!IsParticipating)
                    {
                        throw new InvalidOperationException("Player is not participating in this event");
                    }

                    value = EventDataCommon.InstanceId;
                }

                return value;
            }
        }

        public void SetDamageStates(EventBuildingDamageStateCommon[] damageStates)
        {
            EventDamageStates = damageStates;
        }

        /// <summary>
        /// Setting the participation data also fixes the event type, which unlocks `InstanceId` and
        /// `GetStatus`.
        /// </summary>
        public void AddEventData(EventDataCommon eventDataCommon)
        {
            EventDataCommon = eventDataCommon;
            EventType = eventDataCommon.EventType;
        }

        /// <summary>
        /// First makes sure the participant list is loaded, fetching it if needed. It then appends
        /// to the cached list itself, not to the callback's array copy, so the addition persists
        /// until the cache expires. A player id already present is skipped.
        /// </summary>
        public void AddSharedParticipant(SharedEventParticipantCommon newSharedParticipant)
        {
            GetSharedParticipants(s =>
            {
                List<SharedEventParticipantCommon> cachedParticipants = _cachedSharedParticipants.Get();

                SharedEventParticipantCommon existing = cachedParticipants.FirstOrDefault(p => p.PlayerId == newSharedParticipant.PlayerId);
                if (existing == null)
                {
                    cachedParticipants.Add(newSharedParticipant);
                }
            });
        }

        /// <summary>
        /// The callback receives an array copy of the cached list, so callers cannot change the
        /// cache through it. A cache miss reads `InstanceId`, which throws before sending if the
        /// event type is unknown.
        /// </summary>
        public void GetSharedParticipants(Action<SharedEventParticipantCommon[]> callBack)
        {
            List<SharedEventParticipantCommon> cachedSharedParticipants = _cachedSharedParticipants.Get();
            if (cachedSharedParticipants != null)
            {
                callBack(cachedSharedParticipants.ToArray());
            }
            else
            {
                var message = new GetSharedEventParticipantsRequest(EventId, InstanceId, (s, sharedParticipants) =>
                {
                    _cachedSharedParticipants.Set(sharedParticipants.ToList());
                    callBack(sharedParticipants);
                });

                MessageHandler.Instance.SendOperation(message);
            }
        }

        /// <summary>
        /// Always asks the server, bypassing the cache. A null reply ends the request quietly
        /// without invoking the callback. A finished event has its galaxy bookmark removed before
        /// the result is cached.
        /// </summary>
        public void ForceGetEventCommon(Action<EventCommon> callBack)
        {
            var message = new GetEventRequest(EventId, (result, eventCommon) =>
                                                           {
                                                               if (eventCommon == null)
                                                               {
                                                                   return;
                                                               }

                                                               if (eventCommon.IsDone)
                                                               {
                                                                   GalaxyBookmarkManager.Instance.RemoveGalaxyBookmark(eventCommon.EventId);
                                                               }

                                                               _cachedEventCommon.Set(eventCommon);
                                                               // Records the event type from the server reply, so
                                                               // `InstanceId` and `GetStatus` work after this
                                                               // returns.
                                                               EventType = (CommonData.TypeEnums.Events.EventType) eventCommon.EventType;
                                                               callBack(eventCommon);
                                                           });

            MessageHandler.Instance.SendOperation(message);
        }

        /// <summary>
        /// A cached event can have passed its end since it was fetched. `EventLogic.IsEventDone` is
        /// re-checked, the cached object is flagged done in place and its bookmark is removed
        /// before it is handed out.
        /// </summary>
        public void GetEventCommon(Action<EventCommon> callBack)
        {
            var cachedEventCommon = _cachedEventCommon.Get();

            if (cachedEventCommon != null)
            {
                if (EventLogic.IsEventDone(cachedEventCommon))
                {
                    cachedEventCommon.IsDone = true;
                    GalaxyBookmarkManager.Instance.RemoveGalaxyBookmark(cachedEventCommon.EventId);
                }
                callBack(cachedEventCommon);
            }
            else
            {
                ForceGetEventCommon(callBack);
            }
        }

        /// <summary>
        /// Fills all three caches at once from data delivered together. `ToList` on a null
        /// participant array throws.
        /// </summary>
        public void SetEvent(EventCommon eventCommon, SharedEventParticipantCommon[] sharedParticipants,
                             EventStatusCommon eventStatus)
        {
            _cachedEventCommon.Set(eventCommon);
            _cachedSharedParticipants.Set(sharedParticipants.ToList());
            _cachedEventStatus.Set(eventStatus);
        }

        /// <summary>
        /// Reads through the cache's `GetPotentiallyStale` instead of `Get`, for callers that
        /// accept a value past its lifetime.
        /// </summary>
        public EventCommon GetPotentiallyStale()
        {
            return _cachedEventCommon.GetPotentiallyStale();
        }

        public void GetStatus(Action<EventStatusCommon> callBack)
        {
            EventStatusCommon status = _cachedEventStatus.Get();
            if (status != null)
            {
                callBack(status);
            }
            else
            {
                // Shared by all three request types so the reply is cached before the caller sees
                // it.
                Action<EventStatusCommon> handleStatusFetched = eventStatusCommon =>
                                                                {
                                                                    _cachedEventStatus.Set(eventStatusCommon);
                                                                    callBack(eventStatusCommon);
                                                                };
                if (!EventType.HasValue)
                {
                    throw new InvalidOperationException("Event type needs to be set before accessing instanceId");
                }
                // The status request depends on the event type; each kind has its own request.
                switch (EventType)
                {
                    case CommonData.TypeEnums.Events.EventType.BigEvent:
                        MessageHandler.Instance.SendOperation(new GetBigEventStatusRequest(EventId, (s, status1) => handleStatusFetched(status1)));
                        break;
                    case CommonData.TypeEnums.Events.EventType.FreeForAll:
                        MessageHandler.Instance.SendOperation(new GetFfaEventStatus(EventId, (s, status1) => handleStatusFetched(status1)));
                        break;
                    case CommonData.TypeEnums.Events.EventType.Alliance:
                        MessageHandler.Instance.SendOperation(new GetAllianceEventStatus(EventId, (s, status1) => handleStatusFetched(status1)));
                        break;
                }
            }
        }

        /// <summary>
        /// Always a fresh server request. The reply replaces `EventDamageStates` before the
        /// callback runs.
        /// </summary>
        public void GetBuildingDamageStates(Action<EventBuildingDamageStateCommon[]> callBack)
        {
            MessageHandler.Instance.SendOperation(new GetEventDamagesRequest(EventId, InstanceId, (s, eventDamageStates) =>
            {
                EventDamageStates = eventDamageStates;
                callBack(eventDamageStates);
            }));
        }

        /// <summary>
        /// Clears participation so `IsParticipating` turns false. `EventType` keeps its value.
        /// </summary>
        public void RemoveParticipation()
        {
            GalaxyBookmarkManager.Instance.RemoveGalaxyBookmark(EventId);
            EventDataCommon = null;
        }
    }

}
