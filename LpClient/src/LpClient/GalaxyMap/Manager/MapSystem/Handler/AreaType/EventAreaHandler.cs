/*
 * Builds and refreshes the single event object of an event area, and the player portals around it.
 * InstantiateAreaType places a hidden object in slot 0 near the area centre. UpdateAreaType then
 * either recycles the whole area or fires a server fetch. The fetch callback reactivates the
 * object while the event runs or lingers after ending, and fires a second fetch for participants.
 * On success, UpdateEventPortals rebuilds one portal per shared participant in the event object's
 * orbit slots from slot 1 upward. Positions come from `_offsetRand` reseeded with the area seed,
 * so placement and GetCoordinatePosition agree.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using Common.Constants;
using Common.Constants.Event;
using Common.MathUtils;
using Common.Logic;
using CommonData;
using LpClient.Event;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Network;
using UnityEngine;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Manager.MapSystem.Utility;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using Random = Common.MathUtils.Random;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType
{
    public class EventAreaHandler : AreaTypeHandler
    {
        /// <summary>
        /// Slot key of the event object, both in an area's object dictionary and in its cached
        /// data. ClearArea exempts this slot so portal rebuilds never remove the event object
        /// itself.
        /// </summary>
        private const byte EventSlotNumber = 0;

        /// <summary>
        /// Reseeded with the area seed before every position calculation so the same seed always
        /// yields the same jitter. InstantiateAreaType and GetCoordinatePosition share it.
        /// </summary>
        private readonly Random _offsetRand = new Random();

        public TutorialFfaEventFinder TutorialFfaEventFinder { get; private set; }

        public override CommonData.TypeEnums.AreaType Type { get { return CommonData.TypeEnums.AreaType.Event; } }

        protected override void InstantiateAreaType(Vector2 bottomLeft, Guid clusterId, byte areaIndex, int areaSeed, byte allianceSlotNumber, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            // Fresh seeding means GetTargetPosition consumes the first two draws of this seed,
            // exactly as GetCoordinatePosition does.
            _offsetRand.Initialize(areaSeed);

            //The event is always in the middle of the area.
            var targetPosition = GetTargetPosition(bottomLeft, 0, _offsetRand);
            // The event object is created at the computed position before any server data is
            // known.
            var newEventObject = MapHandlerAccess.ObjectHandler.GenerateObject(targetPosition);
            // Stays hidden until the fetch callback in UpdateAreaType decides it should be shown.
            // If no area data exists, it remains hidden.
            newEventObject.gameObject.SetActive(false);
            // Slot 0 with the non-alliance slot marker, matching `EventSlotNumber`.
            newEventObject.Data.SetCoordinateData(clusterId, areaIndex, 0, (byte)SpecialSlotType.NonAllianceSlot);
            // Keyed by the SlotIndex just set (0). `objectsInArea` is the empty dictionary
            // InstantiateArea registered, so the Add cannot collide.
            objectsInArea.Add(newEventObject.Data.SlotIndex, newEventObject);
            
            //Update the event object if new data is available
            if (areaData != null)
            {
                // UpdateAreaType reads `areaData.Count`, so it is only reached with non-null data.
                UpdateAreaType(clusterId, areaIndex, areaSeed, objectsInArea, areaData);
            }
        }

        public override void UpdateAreaType(Guid clusterId, byte areaIndex, int areaSeed, Dictionary<byte, GalaxyObject> objectsInArea, Dictionary<byte, NewGalaxyObjectCommon> areaData)
        {
            // GetObjectData returns null when slot 0 has no data; the event id then falls back to
            // Guid.Empty.
            NewGalaxyObjectCommon objectData = GetObjectData(areaData, 0);
            Guid eventId = objectData != null ? objectData.TargetId : Guid.Empty;
            
            bool isOwnEvent = ClientCache.EventCache.IsPlayerParticipatingInEvent(eventId);
            // Requires data for slot 0; visibility is decided by EventLogic from the radar
            // building, the event subtype and whether the player is in an alliance.
            bool isVisibleTutorialFfaEvent = objectData != null && EventLogic.IsEventVisible(ClientCache.OwnBuildingManager.Radar, (EventSubType)objectData.SubType, ClientCache.AllianceCache.OwnAllianceData.IsInAlliance);

            // Recycles when there is no data at all, or when the event is neither visible nor one
            // the player participates in. Participation alone is enough to keep it.
            if (areaData.Count == 0 || (!isVisibleTutorialFfaEvent && !isOwnEvent)) 
            {
                //There is no event / the player is not supposed to see the event -> we clear the whole area and don't show anything
                MapHandlerAccess.AreaHandler.RecycleArea(clusterId, areaIndex, false);
            }
            else 
            {
                //We let the server give us details about the event such as state of completion and if the event is done determine if the event object should still be shown or not
                Events.Fire(new MapFetchEventAreaEvent
                {
                    EventId = eventId,
                    ClusterId = clusterId,
                    AreaIndex = areaIndex,
                    CallBack = (success1, eventCommon) =>
                    {
                        // A failed or empty response changes nothing, so a freshly instantiated
                        // object stays hidden.
                        if (!success1 || eventCommon == null)
                        {
                            return;
                        }

                        // Resolves the area from the event cache by the returned event id, not
                        // from the captured clusterId and areaIndex.
                        GalaxyPositionData galaxyPositionData = ClientCache.EventCache.GetStoredEventCoordinate(eventCommon.EventId);

                        GalaxyObject eventGalaxyObject = MapRepositoryAccess.ObjectRepositoryExtension.GetEventObject(galaxyPositionData.ClusterId, galaxyPositionData.AreaId);

                        // The area may have been recycled before the response arrived; then there
                        // is nothing to show.
                        if (eventGalaxyObject == null)
                        {
                            return;
                        }

                        //Determine whether or not the event object should be shown
                        bool isEventNotDone = !eventCommon.IsDone;
                        // True only for a finished event that is still inside its staying-on-map
                        // window.
                        bool toBeShown = IsEventDoneAndShouldBeShown(eventCommon, (EventSubType)eventGalaxyObject.Data.SubType);

                        // A running event is always shown; a finished one only while the window
                        // lasts. Otherwise the branch below removes the area.
                        if (isEventNotDone || toBeShown)
                        {
                            //Update event object data and display it
                            Dictionary<byte, NewGalaxyObjectCommon> areaCache = MapRepositoryAccess.CacheRepository.GetAreaCache(galaxyPositionData.ClusterId, galaxyPositionData.AreaId);
                            // Expects the cached area data to still hold slot 0; the indexer
                            // throws if that key is missing.
                            NewGalaxyObjectCommon newData = areaCache[EventSlotNumber];

                            eventGalaxyObject.gameObject.SetActive(true);
                            eventGalaxyObject.Data.IsEventDoneAndShouldBeShown = toBeShown;
                            eventGalaxyObject.Data.NewGalaxyObjectCommon = newData;

                            // Portals are built only after a second fetch for the event's
                            // participants succeeds.
                            Events.Fire(new MapFetchEventParticipantsEvent
                            {
                                EventId = eventCommon.EventId,
                                CallBack = (success2, eventId3, instanceId) =>
                                {
                                    if (success2)
                                        UpdateEventPortals(eventId3, instanceId);
                                }
                            });
                        }
                        else
                        {
                            // Event finished and its staying time has passed: the whole area,
                            // event object included, is recycled.
                            MapHandlerAccess.AreaHandler.RecycleArea(clusterId, areaIndex, false);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Rebuilds portals for an event. It resolves the event's stored area and clears everything
        /// except slot 0. It then places one portal per shared participant: participant i goes to
        /// slot i + 1, so three participants occupy slots 1, 2 and 3. Returns early if the event
        /// object or the area container no longer exists.
        /// </summary>
        private void UpdateEventPortals(Guid eventId, Guid instanceId)
        {
            GalaxyPositionData galaxyPositionData = ClientCache.EventCache.GetStoredEventCoordinate(eventId);

            Guid clusterId = galaxyPositionData.ClusterId;
            byte areaIndex = (byte)galaxyPositionData.AreaId;

            GalaxyObject eventObject = MapRepositoryAccess.ObjectRepositoryExtension.GetEventObject(clusterId, areaIndex);
            Dictionary<byte, GalaxyObject> areaObjects = MapRepositoryAccess.ObjectRepository.GetArea(clusterId, areaIndex);

            if (eventObject == null || areaObjects == null)
                return;
            
            // Old portals are removed first; otherwise InitEventPortal would skip every slot that
            // is already taken.
            ClearArea(clusterId, areaIndex);

            EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId);

            // Portals are created inside the callback given to GetSharedParticipants, from the
            // participant array it supplies.
            eventDataCache.GetSharedParticipants((participants) =>
            {
                for (int i = 0 ; i < participants.Length ; i++)
                {
                    SharedEventParticipantCommon participant = participants[i];

                    // Portal data built from the participant; Type is later cast to
                    // GalaxyObjectType for the slot graphics.
                    NewGalaxyObjectCommon portalData = new NewGalaxyObjectCommon
                    {
                        TargetId = participant.PlayerId,
                        Name = participant.PlayerName,
                        Level = (byte)participant.Level,
                        SubType = 1,
                        Type = 1
                    };

                    byte actualSlot = (byte)(i + 1);

                    InitEventPortal(clusterId, areaIndex, actualSlot, eventObject, areaObjects, portalData);
                }
            });
        }

        /// <summary>
        /// Places one portal at the position of the event object's orbit slot. Does nothing when
        /// that slot does not exist or when `areaObjects` already holds an object at that slot
        /// number. Links the slot to the portal and registers the portal in the area dictionary.
        /// </summary>
        public void InitEventPortal(Guid clusterId, byte areaIndex, byte slotNumber, GalaxyObject eventObject, Dictionary<byte, GalaxyObject> areaObjects, NewGalaxyObjectCommon portalData)
        {
            OrbitSlot slot = eventObject.EventSlotManager.GetSlotAt(slotNumber);

            if (slot != null)
            {
                if (!areaObjects.ContainsKey(slotNumber))
                {
                    var portal = MapHandlerAccess.ObjectHandler.GenerateObject(slot.transform.position);
                    portal.Data.SetCoordinateData(clusterId, areaIndex, slotNumber, (byte)SpecialSlotType.NonAllianceSlot);
                    portal.Data.NewGalaxyObjectCommon = portalData;

                    // The orbit slot keeps a reference to its occupant in addition to the area
                    // dictionary entry.
                    slot.OccupyingObject = portal;
                    slot.ToggleSlotGraphics(false, false, (GalaxyObjectType)portalData.Type, 0, 0);
                    areaObjects.Add(slotNumber, portal);
                }
            }
        }

        /// <summary>
        /// Recycles every object of the area except the one in `EventSlotNumber`.
        /// </summary>
        public override void ClearArea(Guid clusterId, int areaIndex)
        {
            ClearAreaWithExceptions(clusterId, areaIndex, new int[] { EventSlotNumber });
        }

        /// <summary>
        /// Reseeds `_offsetRand` with the area seed, so the result equals the placement from
        /// InstantiateAreaType. Every slot gets the same point, because GetTargetPosition here
        /// ignores the slot.
        /// </summary>
        public override Vector2? GetCoordinatePosition(Guid clusterId, int areaIndex, int slot, int areaSeed)
        {
            Vector2 bottomLeft = GetBottomLeftUnityCoordinate(clusterId, (byte)areaIndex);
            _offsetRand.Initialize(areaSeed);
            var targetPosition = GetTargetPosition(bottomLeft, slot, _offsetRand);
            return targetPosition; 
        }

        protected override Vector2 GetTargetPosition(Vector2 bottomLeft, int slot, Random offsetRand)
        {
            // Integer jitter bounded by a quarter grid cell either way. The bounds are truncated:
            // GridSize 10.5 gives Next(-2, 2).
            var xOffset = offsetRand.Next((int) (-MapConfigAccess.Constant.GridSize_UnityUnit/4), (int) (MapConfigAccess.Constant.GridSize_UnityUnit/4));
            var yOffset = offsetRand.Next((int) (-MapConfigAccess.Constant.GridSize_UnityUnit/4), (int) (MapConfigAccess.Constant.GridSize_UnityUnit/4));
            // Area centre on both axes: AreaSize 4 and GridSize 10 give (20, 20), plus the jitter.
            Vector2 spaceHolderOffset = new Vector2(xOffset, yOffset) + new Vector2(MapConfigAccess.Constant.AreaSize_SlotUnit * MapConfigAccess.Constant.GridSize_UnityUnit / 2, MapConfigAccess.Constant.AreaSize_SlotUnit * MapConfigAccess.Constant.GridSize_UnityUnit / 2);
            Vector2 result = bottomLeft + spaceHolderOffset; //No Slot offset needed since event area has only 1 object
            return result;
        }

        /// <summary>
        /// True only when the event is done and server time is still within EndTime plus the
        /// subtype's staying-on-map seconds. With 300 seconds, 4 minutes after the end gives true
        /// and 6 minutes gives false.
        /// </summary>
        private bool IsEventDoneAndShouldBeShown(EventCommon eventCommon, EventSubType eventSubType)
        {
            if (eventCommon.IsDone)
            {
                EventSubTypeConstant eventSubTypeConstant = Conf.Instance.GetEventSubTypeConstant(eventSubType);

                TimeSpan delayedEnding = TimeSpan.FromSeconds(eventSubTypeConstant.EventStayingOnMapTimeSeconds);

                return ServerTime.UtcNow <= eventCommon.EndTime + delayedEnding;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Refreshes the area of the currently selected object, but only if an event object is
        /// found at that selection's cluster and area. Without a selection it does nothing.
        /// </summary>
        public void ForceUpdateRecentlyScoutedEventArea()
        {
            if (ClientCache.CurrentSelectedGalaxyObjectCoordinate != null)
            {
                var currentEventClusterId = ClientCache.CurrentSelectedGalaxyObjectCoordinate.ClusterId;
                var currentEventAreaId = ClientCache.CurrentSelectedGalaxyObjectCoordinate.AreaId;

                GalaxyObject currentSelectedObject = MapRepositoryAccess.ObjectRepositoryExtension.GetEventObject(currentEventClusterId, currentEventAreaId);

                if (currentSelectedObject != null)
                {
                    MapHandlerAccess.AreaHandler.ForceAreaUpdate(currentEventClusterId, currentEventAreaId);
                }
            }
        }
    }
}
