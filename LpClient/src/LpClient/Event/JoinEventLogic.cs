/*
 * Brings the player into an event reached from an invitation. It loads the event's area and checks
 * that the event object is present. If the player already takes part, the event is scouted again;
 * otherwise a join request matching the event type is sent. Every successful route ends in
 * ScoutEvent, which checks again whether the event is done, spends a drone on the target and, once
 * participants are fetched, sets the selection, coordinate and caches before switching to the View
 * state. HandleEventDone is the shared exit for an ended event: it hides the loader, marks the
 * event done and shows a popup whose button reloads the current state. Each step runs inside the
 * callback of the previous request, so the order is set by the responses.
 */
using System;
using System.Linq;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;
using Combat;
using Combat.Network.Requests;
using Combat.Network.Requests.Events;
using Common;
using Common.Enum;
using Common.Logic;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.LoadScene;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using EventSubType = CommonData.TypeEnums.Events.EventSubType;
using EventType = CommonData.TypeEnums.Events.EventType;
using Metrics = LpClient.Metrics.MetricsWrapper;

namespace LpClient.Event
{
    using Metrics = LpClient.Metrics.MetricsWrapper;

    /// <summary>
    /// Joins or scouts an event reached from an invitation, and shows the event-ended popup when it
    /// can no longer be joined.
    /// </summary>
    public class JoinEventLogic
    {
        /// <summary>
        /// Entry point for a friend invitation. onFailed is invoked only when the event object is
        /// missing or the event is done. If no area container or no area comes back, the callback
        /// returns without showing anything and without invoking onFailed.
        /// </summary>
        public static void JoinEventThroughFriendInvitation(Guid eventId, Guid clusterId, int areaId, Action onFailed = null)
        {
            // Stored before the area request so later lookups by event id can find the cluster and
            // area; areaId is cast to byte, so values above 255 wrap.
            ClientCache.EventCache.StoreEventCoordinate(eventId, clusterId, (byte)areaId);
            // The handler ignores the response's first argument and reads only the area containers
            // for the single requested area.
            SynchronousMessageHandler.Instance.SendSynchronousOperation(
                new GetAreasRequest(clusterId, new[] { (byte)areaId }, (_, areaContainers) =>
                {
                    // Only one area id was requested, so only the first container and its first
                    // area are used.
                    AreaContainerCommon areaContainerCommon = areaContainers.FirstOrDefault();
                    if (areaContainerCommon != null)
                    {
                        AreaCommon areaCommon = areaContainerCommon.AreaCommons.FirstOrDefault();
                        if (areaCommon != null)
                        {
                            // The area's galaxy objects arrive as serialized bytes and are turned
                            // back into an array of slot containers here.
                            NewGalaxyObjectContainerCommon[] newGalaxyObjectContainerCommons =
                                (NewGalaxyObjectContainerCommon[])SerializationMethods.Deserialize(
                                    areaCommon.GalaxyObjectBytes, typeof(NewGalaxyObjectContainerCommon[]));
                            // The event object is looked for in slot 0 of the area; if it is
                            // absent the event is treated as ended.
                            NewGalaxyObjectContainerCommon eventObjectContainer = newGalaxyObjectContainerCommons.FirstOrDefault(g => g.Slot == 0);
                            if (eventObjectContainer != null)
                            {
                                EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId);
                                // The event details are delivered through a callback, so all join
                                // or scout logic runs only after they are available.
                                eventDataCache.GetEventCommon(eventCommon =>
                                {
                                    NewGalaxyObjectCommon eventObject = eventObjectContainer.GalaxyObjectCommon;
                                    // The event's type fields are stored as numbers and are cast
                                    // to the enums that choose the request type and the metrics
                                    // key.
                                    EventSubType eventSubType = (EventSubType)eventCommon.EventSubType;
                                    EventType eventType = (EventType)eventCommon.EventType;
                                    // A player already in a running event is only scouted again;
                                    // otherwise a join request of the matching type is sent.
                                    if (!eventCommon.IsDone)
                                    {
                                        // This is true when the event is active and the player has
                                        // already joined it. In that case no new join request is
                                        // sent.
                                        bool eventRunning =
                                            ClientCache.EventCache.IsEventActiveAndPlayerParticipated(eventId);

                                        Metrics.LogMetrics("event:invitation:scout:friendInvite");
                                        if (eventRunning)
                                        {
                                            RefreshAndScoutEvent(eventObject, eventId);
                                        }
                                        else
                                        {
                                            // The response's short argument is ignored. The
                                            // returned event data goes on to HandleJoinEvent
                                            // together with the invitation's cluster and area.
                                            Action<short, EventDataCommon> joinAction = ((_, eventData) =>
                                            {
                                                Metrics.LogMetricsWithPlanetLevel("event:invitation:joinedFromFriendInvitation");
                                                HandleJoinEvent(eventData, eventSubType, eventObject, clusterId, areaId);
                                            });
                                            // Only Big, Ffa and Alliance events can be joined. Any
                                            // other type throws inside this callback, so no
                                            // request is sent.
                                            NetworkRequestBase baseRequest = eventType switch
                                            {
                                                (EventType.Big) => new JoinBigEventRequest(eventId, joinAction),
                                                (EventType.Ffa) => new JoinFfaEventRequest(eventId, joinAction),
                                                (EventType.Alliance) => new JoinAllianceEventRequest(
                                                    eventId, joinAction),
                                                _ => throw new ArgumentOutOfRangeException()
                                            };

                                            MessageHandler.Instance.SendOperation(baseRequest);
                                        }
                                    }
                                    else
                                    {
                                        // The event-ended popup is spawned before onFailed runs,
                                        // so the caller's failure handling happens with the popup
                                        // already shown.
                                        HandleEventDone(eventId);
                                        onFailed?.Invoke();
                                    }
                                });
                            }
                            else
                            {
                                HandleEventDone(eventId);
                                onFailed?.Invoke();
                            }
                        }
                    }
                }));
        }

        /// <summary>
        /// Called after a join response. The scout step uses the cluster and area from the
        /// invitation, not the position stored in eventData.
        /// </summary>
        public static void HandleJoinEvent(EventDataCommon eventData, EventSubType eventSubType,
            NewGalaxyObjectCommon eventObject, Guid clusterId, int areaId)
        {
            // The loader turned on here is turned off by HandleEventDone or a failed drone spend,
            // or left for the state switch.
            GameStateManager.Instance.ToggleLoading(true);
            // Only for data analysis
            Events.Fire(new EventParticipationEvent(eventData.EventType));
            // ScoutEvent receives the server's eventData, which is then cached and used to fetch
            // the participants.
            ScoutEvent(eventObject, clusterId, areaId, eventData);
        }

        /// <summary>
        /// An alliance invite skips the join request. The coordinate is stored and the event is
        /// scouted as one the player already joined, so if the player does not take part, the
        /// event-ended popup appears.
        /// </summary>
        public static void ScoutThroughAllianceEventInvite(NewGalaxyObjectCommon eventObject, Guid eventId,
            Guid clusterId, int areaId)
        {
            Metrics.LogMetrics("event:invitation:scout:allianceInvite");
            ClientCache.EventCache.StoreEventCoordinate(eventId, clusterId, (byte)areaId);
            RefreshAndScoutEvent(eventObject, eventId);
        }

        /// <summary>
        /// Shared by the friend-invitation and alliance-invite paths for events the player is
        /// expected to be in already.
        /// </summary>
        public static void RefreshAndScoutEvent(NewGalaxyObjectCommon eventObject, Guid eventId)
        {
            // The loader is turned on only if it is not already showing, so repeated calls do not
            // toggle it twice.
            if (!GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(true);
            }

            // Cleared so the view does not show the station alliance of a previous selection.
            ClientCache.CurrentSelectedGalaxyObjectAllianceId = Guid.Empty;
            // The participating list is refreshed first; its result is not used directly, and
            // participation is read from the per-event cache afterwards.
            ClientCache.EventCache.GetParticipatingEvents(eventDatas =>
            {
                EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId);
                // If the refreshed cache says the player is not participating, the event is
                // treated as ended.
                if (eventDataCache.IsParticipating)
                {
                    EventDataCommon eventData = eventDataCache.EventDataCommon;
                    // Here the coordinate comes from the event's own position data, not from the
                    // caller.
                    ScoutEvent(eventObject, eventData.GalaxyPositionData.ClusterId, eventData.GalaxyPositionData.AreaId,
                        eventData);
                }
                else
                {
                    HandleEventDone(eventId);
                }
            });
        }

        /// <summary>
        /// The event cache is looked up by the galaxy object's TargetId, so the object's target id
        /// must be the event id. The eventData argument supplies the metrics subtype, the
        /// participant fetch and the cached participation.
        /// </summary>
        private static void ScoutEvent(NewGalaxyObjectCommon eventObject, Guid clusterId, int areaId,
            EventDataCommon eventData)
        {
            // Scouting spends a drone; if none can be spent the loader is hidden and no state
            // switch happens.
            EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventObject.TargetId);
            eventDataCache.GetEventCommon(e =>
            {
                // Done is checked again here because this method is also reached after a join
                // response, not only after the invitation check.
                if (e.IsDone)
                {
                    HandleEventDone(e.EventId);
                }
                else
                {
                    // The drone spend reports success through a boolean callback. The participant
                    // fetch and the state switch happen only when it is true.
                    ClientCache.OwnScoutedObjects.TryExpendDroneOnIdTarget(eventObject.TargetId, managedToSpendDrone =>
                    {
                        if (managedToSpendDrone)
                        {
                            Metrics.LogMetricsWithShortPlanetLevel(
                                "event:scout:target:" + eventData.EventSubType);
                            // The callback does not look at its success, eventId or instanceId
                            // arguments; it uses only the values captured from ScoutEvent.
                            Events.Fire(new MapFetchEventParticipantsEvent
                            {
                                IsSynchronous = true,
                                EventId = eventData.EventId,
                                CallBack = (success, eventId, instanceId) =>
                                {
                                    ClientCache.CurrentSelectedNewGalaxyObjectCommon = eventObject;
                                    ClientCache.CurrentSelectedNewGalaxyObjectCommon.SubType = eventObject.SubType;
                                    // A deep copy keeps the attack cache from changing when the
                                    // selected object is edited later.
                                    ClientCache.AttackCache.GalaxyObject =
                                        eventObject.MakeDeepCopy();
                                    // Slot 0 is the same slot the invitation path searches for the
                                    // event object.
                                    ClientCache.CurrentSelectedGalaxyObjectCoordinate = new GalaxyPositionData
                                    {
                                        ClusterId = clusterId,
                                        AreaId = areaId,
                                        Slot = 0
                                    };

                                    // The cache is not updated if the event had a loader attached, making it impossible to join immediately
                                    ClientCache.EventCache.AddParticipatingEventDataCommon(eventData);
                                    // The own player is added locally, so the participant list
                                    // includes them without waiting for another fetch.
                                    AddOwnPlayerAsParticipant(eventData);

                                    // Switching to View goes last, after the selection, coordinate
                                    // and caches are all set.
                                    GameStateManager.Instance.SwitchState(GameState.GameState.View, false);
                                }
                            });
                        }
                        else if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
                        {
                            // Reached when no drone could be spent; the loader is hidden only if
                            // it is showing, and the view is not entered.
                            GameStateManager.Instance.ToggleLoading(false);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Shared exit for any path that finds the event ended or not joinable.
        /// </summary>
        private static void HandleEventDone(Guid eventId)
        {
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }

            // Marking the event done in the cache lets later lookups see it as finished.
            ClientCache.EventCache.MarkEventDone(eventId);
            // The popup cannot be closed by the overlay, so the only way out is the button that
            // reloads the current state.
            GenericPopupOneButton notification = SingletonMonoBehaviourSimple<UIRevamped.PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.EventEnded);
            notification.IsClosingOverlayEnabled = false;
            // The button reloads whatever state is current, passing true, where the View switch in
            // ScoutEvent passes false.
            notification.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                GameStateManager.Instance.SwitchState(GameStateManager.Instance.CurrentState(), true);
            }));
        }

        /// <summary>
        /// Builds a participant entry from the cached own player; AchievementPoints is filled from
        /// the player's Score.
        /// </summary>
        private static void AddOwnPlayerAsParticipant(EventDataCommon common)
        {
            SharedEventParticipantCommon sharedEventParticipantCommon = new()
            {
                Level = ClientCache.OwnPlayer.Level,
                PlayerName = ClientCache.OwnPlayer.Name,
                PlayerId = ClientCache.OwnPlayer.Id,
                AchievementPoints = ClientCache.OwnPlayer.Score
            };

            // The event data cache is updated in the network result
            ClientCache.EventCache.AddPlayerToParticipantList(common.EventId, common.InstanceId,
                sharedEventParticipantCommon);
        }
    }
}
