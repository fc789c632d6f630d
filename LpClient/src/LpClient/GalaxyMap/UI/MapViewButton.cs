/*
 * Drives the world-space button shown for the object selected on the galaxy map. OnEnable takes
 * the current selection from MapTouchHandler, shows either the view or the scout button, and sets
 * their localized labels. OnClick acts on that SelectedObject. It copies the object's data,
 * coordinate and alliance id into ClientCache, then checks scouting and drone availability. It
 * then chooses among the three scenes in NextPossibleScenes. Non-event objects spend a drone and
 * load the chosen scene through the SceneLoader fetched in Awake, while events are joined or
 * refreshed instead.
 */
using System;
using Combat;
using Common;
using Common.Enum;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using LpClient.Alliance;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.LoadScene;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Utility.UnityDataClasses;
using LpClient.UIRevamped;
using LpClient.UIRevamped.AllianceInfo;
using LpClient.WorldSpaceUI;
using TypeEnums = CommonData.TypeEnums;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.GalaxyMap.UI
{
    /// <summary>
    /// Needs a SceneLoader component on the same GameObject, because Awake fetches it and OnClick
    /// writes to it without a null check once an object is selected.
    /// </summary>
    public class MapViewButton : GenericWorldSpaceButton
    {
        /// <summary>
        /// Marked Serializable so Unity can show and save these three scene references as one group
        /// in the inspector.
        /// </summary>
        [Serializable]
        public class NextPossibleScene
        {
            /// <summary>
            /// Loaded when the selected object is the player's own and the alliance-manage
            /// condition does not apply.
            /// </summary>
            public UnityScene OwnScene;
            /// <summary>
            /// Default scene for every selected object that is not redirected to one of the other
            /// two scenes.
            /// </summary>
            public UnityScene ViewScene;
            /// <summary>
            /// Loaded only when the object can be managed by an alliance builder, belongs to the
            /// player's own alliance and AlliancePermission.IsAllowedToBuild() is true.
            /// </summary>
            public UnityScene AllianceStationManageScene;
        }

        public NextPossibleScene NextPossibleScenes;

        private SceneLoader _sceneLoader;

        public GameObject ViewButton;
        public GameObject ScoutButton;
        public Text ScoutButtonText;

        private void Awake()
        {
            _sceneLoader = GetComponent<SceneLoader>();
        }

        private void OnEnable()
        {
            // Without a touch handler, SelectedObject keeps whatever value it had before, and the
            // buttons and labels are left as they were.
            if (MapTouchHandler.Instance == null)
            {
                return;
            }

            SelectedObject = MapTouchHandler.Instance.CurrentSelectedObject;

            // With nothing selected, both buttons keep their previous visibility and labels.
            if (SelectedObject == null)
            {
                return;
            }

            // Shows either the view or the scout button depending on whether the object still
            // needs scouting.
            var needsScouting = ClientCache.OwnScoutedObjects.NeedsScouting(SelectedObject);

            if (needsScouting)
            {
                ViewButton.SetState(false);
                ScoutButton.SetState(true);
            }
            else
            {
                ViewButton.SetState(true);
                ScoutButton.SetState(false);
            }

            // Unity's bool conversion on objects is false for missing or destroyed objects, so the
            // label is only written when a live Button is present.
            if (ViewButton)
            {
                var viewButton = ViewButton.GetComponent<Button>();

                if (viewButton)
                {
                    viewButton.SetText(LocalizationManager.Instance.UITexts.MapView);
                }
            }
            
            if (ScoutButtonText)
            {
                ScoutButtonText.text = LocalizationManager.Instance.UITexts.MapScout;
            }

            // The Button on this GameObject itself, if any, gets the same view label as
            // ViewButton.
            var button = GetComponent<Button>();

            if (button)
            {
                button.SetText(LocalizationManager.Instance.UITexts.MapView);
            }
        }

        /// <summary>
        /// Picks the scene to load and fills the client cache with the selected object before any
        /// scouting or event checks return early.
        /// </summary>
        public override void OnClick()
        {
            // The base click handling runs first, even when nothing is selected.
            base.OnClick();

            if (SelectedObject == null)
            {
                return;
            }

            // Default target scene; the checks below may replace it with the own or
            // alliance-manage scene.
            _sceneLoader.scene = NextPossibleScenes.ViewScene;

            // The attack cache gets its own copy of the object's data, separate from the copy
            // stored in CurrentSelectedNewGalaxyObjectCommon below.
            UpdateAttackCache(SelectedObject.Data.NewGalaxyObjectCommon);
            // A deep copy keeps later edits to the cache from altering the live map object data.
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = SelectedObject.Data.NewGalaxyObjectCommon.MakeDeepCopy();

            if (SelectedObject.Data.IsPartOfAnAlliance)
            {
                // The master alliance object's TargetId serves as the alliance id for both the
                // selection and the alliance data lookup.
                var allianceObject = SelectedObject.Data.GetMasterAllianceObject;

                // Station data for the alliance is taken from the cached area that contains the
                // selected object.
                var allianceStationObjectsDic = MapManager.Instance.CacheRepository.GetAreaCache(
                    SelectedObject.Data.ClusterId, SelectedObject.Data.AreaIndex);

                ClientCache.CurrentSelectedGalaxyObjectAllianceId = allianceObject.Data.TargetId;

                var allianceDataCache = ClientCache.AllianceCache.GetAllianceData(allianceObject.Data.TargetId);
                // Refreshes the alliance's station data from the area cache before its view opens.
                allianceDataCache.UpdateStationData(allianceStationObjectsDic);
            }
            else
            {
                // Guid.Empty marks that the selected object has no alliance.
                ClientCache.CurrentSelectedGalaxyObjectAllianceId = Guid.Empty;
            }

            ClientCache.CurrentSelectedGalaxyObjectCoordinate = new GalaxyPositionData
            {
                ClusterId = SelectedObject.Data.ClusterId,
                AreaId = SelectedObject.Data.AreaIndex,
                Slot = SelectedObject.Data.SlotIndex
            };

            bool isObjectScoutable = IsObjectScoutable(SelectedObject);

            // Stops when the object needs scouting, is not yet scouted and no normal drone is
            // left.
            if (!isObjectScoutable)
            {
                // Nothing is loaded, but the cache fields set above stay filled.
                PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.NoDroneLeft);
                return;
            }

            // The alliance-manage check comes first. An own object that is also manageable by an
            // alliance builder, in the own alliance and with build permission, therefore opens
            // AllianceStationManageScene rather than OwnScene.
            if (SelectedObject.Data.IsManageableByAllianceBuilder &&
                SelectedObject.Data.IsPartOfOwnAlliance && AlliancePermission.IsAllowedToBuild())
            {
                _sceneLoader.scene = NextPossibleScenes.AllianceStationManageScene;
            }
            else if (SelectedObject.Data.IsOwnGalaxyObject)
            {
                _sceneLoader.scene = NextPossibleScenes.OwnScene;
            }

            // Alliance events can only be entered by players who are in an alliance.
            if (SelectedObject.Data.GetEventType == TypeEnums.Events.EventType.Alliance && !ClientCache.IsInAlliance)
            {
                // This returns before any drone is spent or any event request is sent.
                PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.EventForAlliance);
                return;
            }
            
            // Type is stored as a byte, so the enum value is cast for the comparison.
            if (SelectedObject.Data.Type != (byte) TypeEnums.GalaxyObjectType.Event)
            {
                // Non-event objects cost a drone; if none can be spent, selection is cancelled and
                // no scene loads.
                var hasEnoughDrones = ClientCache.OwnScoutedObjects.TryExpendDrone(SelectedObject);
                
                if (!hasEnoughDrones)
                {
                    CancelSelecting();
                    return;
                }
                
                // Loads whichever scene is left in _sceneLoader.scene. For example, an own object
                // that is not alliance-manageable loads OwnScene, and an enemy object loads
                // ViewScene.
                _sceneLoader.LoadScene();
            }
            else
            {
                // Events are not tied to an alliance selection, so the id set above is cleared
                // again.
                ClientCache.CurrentSelectedGalaxyObjectAllianceId = Guid.Empty;
                // This path never calls LoadScene. What follows depends only on whether the player
                // already takes part in the event.
                JoinEventIfNeeded(SelectedObject);
            }
        }

        /// <summary>
        /// This method only checks whether a drone is available and does not spend one; the drone
        /// is spent later in OnClick through TryExpendDrone. Because of short-circuiting, the drone
        /// count is only read for objects that need scouting and are not yet scouted.
        /// </summary>
        private bool IsObjectScoutable(GalaxyObject selectedObject)
        {
            // Scoutable if already scouted, not in need of scouting, or at least one normal drone
            // remains.
            return ClientCache.OwnScoutedObjects.IsScouted(selectedObject) ||
                   !ClientCache.OwnScoutedObjects.NeedsScouting(selectedObject) ||
                   Singleton<global::LpClient.Drone.DroneController>.Instance.GetCount(TypeEnums.DroneType.Normal) > 0;
        }

        /// <summary>
        /// Replaces the attack target with a MakeDeepCopy of the given data. AttackCache's type,
        /// subtype and TargetId getters read from that target.
        /// </summary>
        public static void UpdateAttackCache(NewGalaxyObjectCommon galaxyObject)
        {
            LpClient.GameEvents.ClientCache.AttackCache.GalaxyObject = galaxyObject.MakeDeepCopy();
        }

        private void JoinEventIfNeeded(GalaxyObject selectedObject)
        {
            // For an event object, its TargetId is used as the event id both for the participation
            // check and for the join or refresh request.
            var eventId = selectedObject.Data.TargetId;
            var isParticipating = LpClient.GameEvents.ClientCache.EventCache.IsPlayerParticipatingInEvent(eventId);
            
            // Unjoined events send a join request for their type; joined ones just refresh and
            // show a loading state.
            if (!isParticipating)
            {
                // The byte SubType is cast to EventSubType and mapped to an event type. A type
                // that matches none of the three cases sends no request.
                var eventSubType = (TypeEnums.Events.EventSubType) selectedObject.Data.SubType;

                switch (EventLogic.ConvertToEventType(eventSubType))
                {
                    case TypeEnums.Events.EventType.Ffa:
                        // The callback passes the returned event data to HandleJoinEvent, together
                        // with the subtype captured here and the object's data, cluster and area.
                        SynchronousMessageHandler.Instance.SendSynchronousOperation(
                            new JoinFfaEventRequest(eventId, (result, eventDataCommon) =>
                            {
                                global::LpClient.Event.JoinEventLogic.HandleJoinEvent(eventDataCommon, eventSubType,
                                    selectedObject.Data.NewGalaxyObjectCommon, selectedObject.Data.ClusterId,
                                    selectedObject.Data.AreaIndex);
                            }));
                        break;

                    case TypeEnums.Events.EventType.Alliance:
                        // This is the same callback as in the Ffa case, sent with the alliance
                        // event join request.
                        SynchronousMessageHandler.Instance.SendSynchronousOperation(
                            new global::Combat.Network.Requests.Events.JoinAllianceEventRequest(eventId, (result, eventDataCommon) =>
                            {
                                global::LpClient.Event.JoinEventLogic.HandleJoinEvent(eventDataCommon, eventSubType,
                                    selectedObject.Data.NewGalaxyObjectCommon, selectedObject.Data.ClusterId,
                                    selectedObject.Data.AreaIndex);
                            }));
                        break;

                    case TypeEnums.Events.EventType.Big:
                        // This is the same callback as in the Ffa case, sent with the big event
                        // join request.
                        SynchronousMessageHandler.Instance.SendSynchronousOperation(
                            new JoinBigEventRequest(eventId, (result, eventDataCommon) =>
                            {
                                global::LpClient.Event.JoinEventLogic.HandleJoinEvent(eventDataCommon, eventSubType,
                                    selectedObject.Data.NewGalaxyObjectCommon, selectedObject.Data.ClusterId,
                                    selectedObject.Data.AreaIndex);
                            }));
                        break;
                }
            }
            else
            {
                // The player already takes part, so no join request is sent; the loading state is
                // shown before the event is refreshed for this object.
                GameStateManager.Instance.ToggleLoading(true);
                global::LpClient.Event.JoinEventLogic.RefreshAndScoutEvent(selectedObject.Data.NewGalaxyObjectCommon, eventId);
            }
        }
    }
}
