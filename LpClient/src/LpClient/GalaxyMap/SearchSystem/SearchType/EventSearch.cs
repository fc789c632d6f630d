/*
 * Finds events within reach of the player's radar and keeps them as search results, refreshing
 * them as the player moves or events change. Awake picks the radius and result limit, using
 * tutorial values when the next checkpoint is the event tutorial and the radar's range otherwise.
 * Areas are checked one at a time in a coroutine because each visible event's details arrive
 * through a callback, and only events not yet done are added. UpdateSearch drops done events and
 * searches again while there is room, and a position change clears all results and searches anew.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Constants;
using Common.Logic;
using Common.Tutorial;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem.SearchType
{
    /// <summary>
    /// Finds visible, unfinished events in event areas within radar range; it searches again
    /// when the player moves or a target moves.
    /// </summary>
    public class EventSearch : MapSearch
    {
        protected override void Awake()
        {
            base.Awake();

            SubscribeToPlayerGalaxyPositionChangeEvent();

            // The tutorial flag is read once here, so this search keeps tutorial settings for its
            // whole lifetime even after the checkpoint is reached.
            TutorialCheckpoint? mergedCurrentCheckpoints = ClientCache.CheckpointManager.GetNextCheckPoint();
            bool isOnEventTutorial = mergedCurrentCheckpoints.HasValue
                                     && mergedCurrentCheckpoints.Value == TutorialCheckpoint.CompletedEventTutorial;

            var buildingConstant = Conf.Instance.GetBuildingConstant(CommonData.TypeEnums.BuildingType.Radar);
            int radarLevel = ClientCache.OwnBuildingManager.Radar.Level;
            // Outside the tutorial the radius is the radar range at its current level, rounded: a
            // range of 12.6 gives 13, and 12.4 gives 12. The level is read once, so a later radar
            // upgrade does not widen an existing search.
            int maxRadius = isOnEventTutorial
                                ? Conf.Instance.MapSearchConstant.TutorialEventRadarSearchMaxRadius
                                : Mathf.RoundToInt(buildingConstant.Range[radarLevel]);

            // In the tutorial the search stops at one result; the callbacks below react to a found
            // event moving or being spotted.
            Params = new SearchParams
            {
                MaxSearchRadius = maxRadius,
                MaxResults = isOnEventTutorial ? 1 : Conf.Instance.MapSearchConstant.EventRadarSearchMaxResult,
                OnTargetMoved = targetId =>
                {
                    // A moved event is dropped and the search rerun so it can be found again at
                    // its new place.
                    RemoveResult(targetId);
                    Search();
                },
                OnTargetSpotted = (targetId, targetPosition) =>
                {
                    // The pan happens only until the FoundEvent help has been shown once; after
                    // that, spotting an event does nothing here.
                    if (Sini.Instance.IsMessageShownAlready(Common.Enum.SiniHelp.FoundEvent) == false)
                    {
                        SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(
                            targetPosition,
                            Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
                            Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom,
                            callBack: () =>
                            {
                                if (isOnEventTutorial)
                                {
                                    // The checkpoint is marked only after the pan finishes, and
                                    // only if this search was created during the tutorial.
                                    ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.CompletedEventTutorial);
                                }

                                Sini.Instance.ShowFirstTimeMessage(Common.Enum.SiniHelp.FoundEvent);
                            });
                    }
                },
                IncludeSearchedAreas = false,
                IncludeOriginArea = false,
                TargetAreas = new[] { CommonData.TypeEnums.AreaType.Event },
                OriginClusterId = ClientCache.OwnPlayer.ClusterId,
                OriginAreaId = ClientCache.OwnPlayer.AreaId
            };
        }

        protected override Common.Enum.GalaxyBookmarkType BookmarkType
        {
            get
            {
                return Common.Enum.GalaxyBookmarkType.Event;
            }
        }

        #region Player Galaxy Position Increment

        /// <summary>
        /// Called from Awake and again from the completion callback of each position-driven search,
        /// which turns the listener back on once that search is over.
        /// </summary>
        void SubscribeToPlayerGalaxyPositionChangeEvent()
        {
            UnsubscribeToPlayerGalaxyPositionChangeEvent();

            Events.AddListener<PlayerGalaxyPositionChangeEvent>(HandlePlayerGalaxyPositionChangeEvent);
        }

        void UnsubscribeToPlayerGalaxyPositionChangeEvent()
        {
            Events.RemoveListener<PlayerGalaxyPositionChangeEvent>(HandlePlayerGalaxyPositionChangeEvent);
        }

        /// <summary>
        /// Unity calls this when the component is destroyed; dropping the listener stops position
        /// changes from reaching a destroyed search.
        /// </summary>
        void OnDestroy()
        {
            UnsubscribeToPlayerGalaxyPositionChangeEvent();
        }

        void HandlePlayerGalaxyPositionChangeEvent(PlayerGalaxyPositionChangeEvent e)
        {
            // The listener stays off for the whole search, so position changes during it do not
            // start overlapping searches; the completion callback adds it back.
            UnsubscribeToPlayerGalaxyPositionChangeEvent();

            // Every current result is removed, so the rerun search fills the result list from
            // scratch.
            Guid[] foundTargetIds = GetFoundTargetIds();
            foreach (Guid targetId in foundTargetIds)
            {
                RemoveResult(targetId);
            }

            Search(targetsList => SubscribeToPlayerGalaxyPositionChangeEvent());
        }

        #endregion

        protected override void ProcessAreas(Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
        {
            base.ProcessAreas(searchDomain, onProcessingDone);

            // The work moves to a coroutine so the loop can wait across frames for event-data
            // callbacks; onProcessingDone is handed on and called when it finishes.
            StartCoroutine(ProcessAreasAsync(searchDomain, onProcessingDone));
        }

        IEnumerator ProcessAreasAsync(Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
        {
            // Slot 0 of an event area holds the event object.
            const byte EVENT_GALAXY_SLOT_NUMBER = 0;

            foreach (var cluster in searchDomain)
            {
                foreach (var area in cluster.Value)
                {

                    bool readyToContinue = false;
                    if (area.Value != null && area.Value.ContainsKey(EVENT_GALAXY_SLOT_NUMBER))
                    {
                        NewGalaxyObjectCommon centralStar = area.Value[EVENT_GALAXY_SLOT_NUMBER];
                        Guid eventId = centralStar.TargetId;

                        // The coordinate is stored before the visibility check, so hidden events
                        // also get their cluster and area recorded.
                        ClientCache.EventCache.StoreEventCoordinate(eventId, cluster.Key, area.Key);

                        // Visibility depends on the own radar, the event's subtype and whether the
                        // player is in an alliance.
                        if (EventLogic.IsEventVisible(
                                    ClientCache.OwnBuildingManager.Radar,
                                    (EventSubType)centralStar.SubType,
                                    ClientCache.AllianceCache.OwnAllianceData.IsInAlliance))
                        {
                            EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId);

                            // The callback may run at once or later; either way it sets
                            // readyToContinue, and the loop waits frame by frame until it does, so
                            // areas are handled strictly in order.
                            eventDataCache.GetEventCommon(eventCommon =>
                            {
                                if (eventCommon != null)
                                {
                                    // The result's position comes from the coordinate stored
                                    // above, looked up by the fetched event's id.
                                    GalaxyPositionData eventPosition = ClientCache.EventCache.GetStoredEventCoordinate(eventCommon.EventId);

                                    if (eventCommon.IsDone == false)
                                    {
                                        AddResult(eventPosition.ClusterId, (byte)eventPosition.AreaId, eventCommon.EventId);
                                    }
                                }
                                // Set even for a null event, so processing moves on to the next
                                // area.
                                readyToContinue = true;
                            });
                        }
                        else
                        {
                            readyToContinue = true;
                        }
                    }
                    else
                    {
                        readyToContinue = true;
                    }

                    while (readyToContinue == false) yield return null;
                }
            }

            // Called once after every area, including any awaited callbacks, has been handled.
            onProcessingDone();
        }

        public override void UpdateSearch(Action onUpdateCompleted = null)
        {
            // Each found event is fetched again, and done ones are removed inside their callbacks.
            Guid[] foundTargetIds = GetFoundTargetIds();
            foreach (Guid targetId in foundTargetIds)
            {
                EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(targetId);

                eventDataCache.GetEventCommon(eventCommon =>
                {
                    if(eventCommon != null && eventCommon.IsDone)
                    {
                        RemoveResult(eventCommon.EventId);
                    }
                });
            }

            // This count reflects only removals whose callbacks have already run. When the results
            // are already at the limit, no search runs and onUpdateCompleted is not called.
            if(FoundTargetsCount < Params.MaxResults)
                Search(targetsList =>
                {
                    if(onUpdateCompleted != null) onUpdateCompleted();
                });
        }
    }
}
