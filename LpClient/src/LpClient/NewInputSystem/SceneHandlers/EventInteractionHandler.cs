/*
 * Runs the event-attack scene UI for the attacked target. Initialize loads that target's cached
 * event data, applies building damage and sets the attack, invite and completed controls. A health
 * refresher polls damage only while the event channel has more than one active player, and it
 * reports back through the same damage handler. The subscriptions made in Initialize are removed
 * when the game leaves the View state or when an attack starts.
 */
using CommonData.EntityCommons;
using Common.Constants;
using Common.Enum;
using CommonData.TypeEnums;
using Common.Logic;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GUI;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using UnityEngine;
using CommonData;
using CommonData.TypeEnums.Events;
using LpClient.ViewState;
using UnityEngine.UI;
using EventType = CommonData.TypeEnums.Events.EventType;

namespace LpClient.NewInputSystem.SceneHandlers
{
    public class EventInteractionHandler : BaseSceneBuildingHandler
    {
        public Event.EventActiveController EventActiveController;
        public static EventInteractionHandler Instance;

        public Transform AttackButton;
        public Transform EventCompleted;
        public Transform EventInviteButton;
        
        private EventHealthRefresher _healthRefresher;
        private ViewEventEndingHandler _viewEventEndingHandler;

        private void Awake()
        {
            Instance = this;
            // The refresher is built once here and handed to ViewEventEndingHandler in Initialize,
            // so Initialize depends on Awake having run first.
            _healthRefresher = new EventHealthRefresher(this);
            _healthRefresher.OnEventHealthUpdate += HandleEventDamagesRefreshed;
            GameEvents.Events.AddListener<GameStatePreSwitchEvent>(HandleGameStatePreSwitch);
        }

        private void HandleGameStatePreSwitch(GameStatePreSwitchEvent e)
        {
            if (e.FromState == GameState.GameState.View)
            {
                Unsubscribe();
            }
        }

        private void HandleActivePlayersChanged (ActivePlayer[] activePlayers)
        {
            // With one active player polling stops, and with two or more it starts.
            if (activePlayers.Length > 1)
            {
                _healthRefresher.StartRefresh();
            }
            else
            {
                _healthRefresher.StopRefresh();
            }
        }
        private void OnEnable()
        {
            // Reassigned on enable as well as in Awake, so Instance points at whichever handler
            // was enabled most recently.
            Instance = this;
            EventInviteButton.SetInnerText(Localization.LocalizationManager.Instance.UITexts.EventInviteButton);
        }

        public void Initialize()
        {
            var eventDataCache = ClientCache.EventCache.GetEventDataCache(ClientCache.AttackCache.GalaxyObject.TargetId);
            _viewEventEndingHandler = new ViewEventEndingHandler(eventDataCache.EventId, eventDataCache.InstanceId,_healthRefresher);
            EventActiveController.OnEventActiveChannelChange += HandleActivePlayersChanged;
            // Called directly so the refresher matches the current channel, not only later
            // changes.
            HandleActivePlayersChanged(EventActiveController.ActiveChannel.ActivePlayers);
            HandleEventDamagesRefreshed(eventDataCache.EventDamageStates,true);
        }

        public void OnAttackStart()
        {
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            _viewEventEndingHandler?.Unsubscribe();
            // Clearing the field means that when both the state switch and OnAttackStart call
            // Unsubscribe, the second call does nothing; the ?. covers the case where Initialize
            // never ran.
            _viewEventEndingHandler = null;
            EventActiveController.OnEventActiveChannelChange -= HandleActivePlayersChanged;
        }
        
        /// <summary>
        /// Matches the refresher's event signature and marks the update as not part of
        /// initialization.
        /// </summary>
        void HandleEventDamagesRefreshed(EventBuildingDamageStateCommon[] damageStates)
        {
            HandleEventDamagesRefreshed(damageStates, false);
        }

        void HandleEventDamagesRefreshed(EventBuildingDamageStateCommon[] damageStates ,bool isInitializing)
        {
            BuildingManager.instance.ApplyDamageState(isInitializing, damageStates);
            // The controls are reset to their default visible state on every refresh, and the loop
            // below may hide them again.
            AttackButton.SetState(true);
            var eventType = EventLogic.ConvertToEventType((EventSubType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.SubType);
            if (eventType == EventType.Boss || eventType==EventType.Royal)
            {
                EventInviteButton.SetState(true);   
            }

            EventCompleted.SetState(false);
            foreach (var damageState in damageStates)
            {
                var buildingCommon = BuildingManager.instance.GetBuilding(damageState.Id);
                var buildingConstant = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
                // The event counts as finished once a main building's damage reaches its max
                // health for its level, for example MaxHealth[3] = 500 and Damage 500. The
                // completed marker is then shown only for Boss events.
                if (damageState.Damage >= buildingConstant.MaxHealth[buildingCommon.Level] && MainBuildingResolver.SolveIfMain(buildingConstant.Type))
                {
                    AttackButton.SetState(false);
                    EventInviteButton.SetState(false);
                    EventCompleted.SetState(eventType == EventType.Boss);
                }
            }
        }
    }
}
