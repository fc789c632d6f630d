/*
 * Sets up the scene that shows a selected galaxy target before an attack. StartSceneLoading stores
 * the finish callback and runs Initialize, which picks a view state from the next tutorial
 * checkpoint or, failing that, from the cached target type. When every request on the shared
 * RequestAggregator is done, buildings load, player info is applied to the cache and UI, the view
 * state finishes initializing, and HandleLoadingComplete sets the victory loot before deferring to
 * the base class. A pre-switch event leaving the View state ends the current view state.
 */
namespace LpClient.GameEvents.Subscribers.Scene
{
    using System;
    using CommonData;
    using CommonData.EntityCommons;
    using CommonData.SharedDataInterfaces;
    using CommonData.TypeEnums;
    using CommonData.TypeEnums.Events;
    using Common.Constants;
    using Common.Logic;
    using Common.Tutorial;
    using LpClient.Audio;
    using LpClient.BuildingSystem;
    using LpClient.BuildingSystem.UI;
    using LpClient.Combat.UI;
    using LpClient.GameEvents.InheritedGameEvents;
    using LpClient.GameState;
    using LpClient.GameSystems;
    using LpClient.GameSystems.Campaign;
    using LpClient.GUI;
    using LpClient.Localization;
    using LpClient.NewInputSystem.SceneHandlers;
    using LpClient.RequestAggregator;
    using LpClient.Utility;
    using LpClient.Utility.Generic;
    using LpClient.ViewState;
    using UnityEngine;
    using EventType = CommonData.TypeEnums.Events.EventType;

    public class ViewSceneStart : SceneStart
    {
        public Transform AttackButton;
        public Transform EventInviteFriendButton;
        public Transform HomeButton;
        public SquadButtonManager SquadButtonManager;
        public ViewSquadButtonManager ViewSquadButtonManager;
        public AllianceStationInteractionHandler StationInteractionHandler;

        public AsteroidRingGenerator AsteroidRingGenerator;

        [Header("Event")]
        public Transform[] EventSystems;

        [Header("Player")]
        public Transform[] PlayerSystems;

        [Header("Station")]
        public Transform[] StationSystems;

        /// <summary>
        /// The view state for the current load, read by the load callbacks, StartAttack and the
        /// state-switch handler.
        /// </summary>
        private ViewStateBase _viewState;

        private void Awake()
        {
            // The attack button is labelled with the localized scout-attack text once, when the
            // component wakes.
            UIButton attackButton = AttackButton.GetComponent<UIButton>();
            attackButton.SetText(LocalizationManager.Instance.UITexts.ScoutAttackButtonLabel);

            Events.AddListener<GameStatePreSwitchEvent>(Handle);
        }

        private void Handle(GameStatePreSwitchEvent e)
        {
            // Only a switch away from View matters. _viewState can still be null if no load has
            // started.
            if (e.FromState == GameState.View)
            {
                if (_viewState != null)
                {
                    _viewState.EndView();
                }
            }
        }

        private void OnEnable()
        {
            // The check keeps the ambient track from restarting when it is already playing.
            if (AudioManager.Instance.CurrentPlayingMusic != MusicName.GeneralBackgroundAmbient)
            {
                AudioManager.Instance.PlayMusic(MusicName.GeneralBackgroundAmbient);
            }
        }

        public override void StartSceneLoading(Action callBackLoadingFinished)
        {
            // Stored before Initialize so it is in place before any fetch starts.
            _loadingFinishedCallBack = callBackLoadingFinished;
            Initialize();
        }

        private void Initialize()
        {
            // Cleared so a state from an earlier load cannot block the type-based choice below.
            _viewState = null;

            // All three groups start hidden. HandleLoadPlayerInfoComplete later shows only the one
            // that matches the target type.
            PlayerSystems.SetState(false);
            StationSystems.SetState(false);
            EventSystems.SetState(false);

            var galaxyObject = ClientCache.AttackCache.TargetId;
            // Guid.Empty is excluded, so a target with no alliance is never friendly, even when
            // the own player has no alliance either.
            var isFriendlyTarget = ClientCache.CurrentSelectedGalaxyObjectAllianceId != Guid.Empty &&
                                   ClientCache.CurrentSelectedGalaxyObjectAllianceId == ClientCache.OwnPlayer.AllianceId;

            var allianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;

            // The constructor gets an empty callback. Completion is handled by the OnAllDone
            // subscription below, which is added before StartFetch.
            var requestAggregator = new RequestAggregator(() => { });
            var buildingManager = ClientCache.OwnBuildingManager;
            var playerManager = ClientCache.OwnPlayerManager;
            var allianceCache = ClientCache.AllianceCache;
            var troopsManager = UnitTrainedManager.Instance;

            var gameObjectType = ClientCache.AttackCache.CurrentGalaxyObjectType;
            var checkIfNeedsReload = false;
            var tutorialCheckpoint = ClientCache.CheckpointManager.GetNextCheckPoint();

            // The tutorial takes priority. At AttackedBotsLab or FinishedSecondOverseerAttack a
            // tutorial view state is used whatever the target type, and it gets no request
            // aggregator. Any other checkpoint falls through to the type switch.
            if (tutorialCheckpoint.HasValue)
            {
                switch (tutorialCheckpoint.Value)
                {
                    case TutorialCheckpoint.AttackedBotsLab:
                        _viewState = new TutorialFirstOverseerViewState(buildingManager, playerManager, ViewSquadButtonManager, troopsManager, AsteroidRingGenerator);
                        break;
                    case TutorialCheckpoint.FinishedSecondOverseerAttack:
                        _viewState = new TutorialSecondOverseerViewState(buildingManager, playerManager, ViewSquadButtonManager, troopsManager, AsteroidRingGenerator);
                        break;
                }
            }

            if (_viewState == null)
            {
                // Squad buttons are cleared only on the non-tutorial path.
                ViewSquadButtonManager.ClearSquadButtons();
                SquadButtonManager.ClearButtons();
                // A view state must come out of this switch, because later steps use _viewState
                // without a null check.
                switch (gameObjectType)
                {
                    case GalaxyObjectType.Bots:
                        // Scouting a bots target of subtype 0 marks the ScoutedBotsPlanet tutorial
                        // checkpoint before the view state is built.
                        if (ClientCache.AttackCache.GalaxyObjectSubType == 0)
                        {
                            ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.ScoutedBotsPlanet);
                        }
                        _viewState = new BotsViewState(galaxyObject, requestAggregator, buildingManager, playerManager, ViewSquadButtonManager, troopsManager);
                        break;
                    case GalaxyObjectType.Player:
                        var isLastPlayerTarget = CampaignCache.IsLastPlayerTarget(ClientCache.AttackCache.GalaxyObject);
                        _viewState = new PlayerViewState(requestAggregator, galaxyObject, isFriendlyTarget, isLastPlayerTarget, buildingManager, ViewSquadButtonManager, playerManager, troopsManager);
                        break;
                    case GalaxyObjectType.Event:
                        _viewState = new EventViewState(galaxyObject, requestAggregator, buildingManager, playerManager, SquadButtonManager);
                        // Only event targets pass true for the reload check to LoadBuildings.
                        checkIfNeedsReload = true;
                        break;
                    case GalaxyObjectType.AllianceMonument:
                    case GalaxyObjectType.BotAllianceMonument:
                        // Both monument types share AllianceObjectViewState, and this flag tells
                        // bot stations apart.
                        var isBotStation = gameObjectType == GalaxyObjectType.BotAllianceMonument;
                        _viewState = new AllianceObjectViewState(galaxyObject, allianceId, requestAggregator, buildingManager,
                            playerManager, isBotStation, ViewSquadButtonManager, allianceCache, StationInteractionHandler, troopsManager);
                        break;
                }
            }

            // The order is: load buildings, apply player info, FinalizeInitialization, then
            // HandleLoadingComplete. Each step runs inside the previous step's callback.
            requestAggregator.OnAllDone += () =>
            {
                BuildingSystem.Building.BuildingManager.instance.LoadBuildings(
                    _viewState.Buildings,
                    () =>
                    {
                        HandleLoadPlayerInfoComplete(_viewState.Player);

                        _viewState.FinalizeInitialization(() =>
                        {
                            HandleLoadingComplete();
                        });
                    }, checkIfNeedsReload);
            };

            // Runs after the OnAllDone hook is attached and before StartFetch.
            _viewState.Initialize();

            if (_viewState is AllianceObjectViewState)
            {
                // Removing the handler before adding it keeps exactly one subscription, however
                // many times the scene is loaded.
                StationInteractionHandler.OnAttackStart -= StartAttack;
                StationInteractionHandler.OnAttackStart += StartAttack;
            }
            else
            {
                // attached to the button through UNITY's prefab, be careful
                AttackButton.GetComponent<BuildingSystem.UI.AttackButton>().OnPressed -= StartAttack;
                AttackButton.GetComponent<BuildingSystem.UI.AttackButton>().OnPressed += StartAttack;
            }

            requestAggregator.StartFetch();
        }

        private void StartAttack()
        {
            // The view state does its attack work first. The callback then hands off the UI by
            // state type: stations and events go to their interaction handlers, and any other
            // state just hides the attack button.
            _viewState.StartAttack(() =>
            {
                if (_viewState is AllianceObjectViewState)
                {
                    StationInteractionHandler.HandleAttackStart();
                }
                else if (_viewState is EventViewState)
                {
                    EventInteractionHandler.Instance.OnAttackStart();
                }
                else
                {
                    AttackButton.SetState(false);
                }
            });
        }

        private void HandleLoadPlayerInfoComplete(PlayerCommon playerCommon)
        {
            // The type here comes from CurrentSelectedNewGalaxyObjectCommon, not from the
            // AttackCache type used in Initialize.
            var type = (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type;
            var subtype = ClientCache.CurrentSelectedNewGalaxyObjectCommon.SubType;
            if (type == GalaxyObjectType.Bots ||type == GalaxyObjectType.Player)
            {
                // An explicit cast: a null playerCommon stays null, but an object of another type
                // throws.
                ClientCache.CurrentSelectedPlayer = (PlayerInfo)playerCommon;
                // The attack button is shown only for a player with no alliance or a different
                // alliance. For example, if both players are in the same alliance, or the player
                // is null, it is hidden.
                if(ClientCache.CurrentSelectedPlayer != null 
                    && (ClientCache.CurrentSelectedPlayer.AllianceId == Guid.Empty 
                    || ClientCache.CurrentSelectedPlayer.AllianceId != ClientCache.OwnPlayer.AllianceId))
                {
                    AttackButton.gameObject.SetActive(true);
                }
                else
                {
                    AttackButton.gameObject.SetActive(false);
                }
                PlayerSystems.SetState(true);

                var boonBarManager = BoonBarManager.Instance;
                if (boonBarManager != null && ClientCache.CurrentSelectedPlayer != null)
                {
                    // Skipped when CurrentSelectedPlayer is null, as there is no boon level to
                    // show.
                    boonBarManager.DisplayBoonBar(ClientCache.CurrentSelectedPlayer.CurrentBoonLevel, Conf.Instance.BoonSystemConstant.BoonCap);
                }
                // The invite button is shown only for challenge events, so it is hidden on every
                // other branch.
                ToggleEventInviteFriendButton(false);
            }
            else if (type == GalaxyObjectType.AllianceMonument || type == GalaxyObjectType.BotAllianceMonument)
            {
                ClientCache.CurrentSelectedPlayer = (PlayerInfo)playerCommon;
                // The type is set to AllianceMonument for bot monuments too.
                ClientCache.CurrentSelectedPlayer.Type = GalaxyObjectType.AllianceMonument;
                StationSystems.SetState(true);
                ToggleEventInviteFriendButton(false);
            }
            else if (type == GalaxyObjectType.Event)
            {
                ClientCache.CurrentSelectedPlayer = (PlayerInfo)playerCommon;
                ClientCache.CurrentSelectedPlayer.Type = GalaxyObjectType.Event;
                EventSystems.SetState(true);

                var eventType = EventLogic.ConvertToEventType((EventSubType)subtype);
                // Only alliance challenges and bot challenges offer the invite button.
                if (eventType == EventType.AllianceChallenge || eventType == EventType.BotChallenge)
                {
                    ToggleEventInviteFriendButton(true);
                }
                else
                {
                    ToggleEventInviteFriendButton(false);
                }
            }
            // The asteroid ring is drawn for every target type, including those that match no
            // branch.
            AsteroidRingGenerator.DisplayGraphic(ClientCache.CurrentSelectedNewGalaxyObjectCommon);
        }

        private void ToggleEventInviteFriendButton(bool isActive)
        {
            EventInviteFriendButton.gameObject.SetActive(isActive);
        }

        protected override void HandleLoadingComplete()
        {
            // The loot starts empty, and event and monument targets keep it that way.
            var victoryLoot = new ResourceGroupConstant();

            switch ((GalaxyObjectType) ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type)
            {
                case GalaxyObjectType.Bots:
                    victoryLoot = HandleLoadingBotsComplete(victoryLoot);
                    break;
                case GalaxyObjectType.Player:
                    victoryLoot = HandleLoadingPlayerComplete(victoryLoot);
                    break;
                case GalaxyObjectType.Event:
                    HandleEventLoadingComplete();
                    break;
            }

            // It is stored even when empty, which replaces any loot from a previous target.
            ClientCache.CurrentVictoryLoot = victoryLoot;
            // If the scene has no ResourceGroupLabels, the display step is skipped.
            var resourceGroups = FindObjectOfType<ResourceGroupLabels>();
            if (resourceGroups != null)
            {
                resourceGroups.DisplayGroup(victoryLoot);
            }

            base.HandleLoadingComplete();
        }

        private static ResourceGroupConstant HandleLoadingBotsComplete(ResourceGroupConstant victoryLoot)
        {
            var isOverseer = CampaignCache.IsOverseer(ClientCache.CurrentSelectedNewGalaxyObjectCommon);
            // Loot is calculated only once the player is created and the target is not an
            // overseer. Otherwise an empty group is returned.
            if (ClientCache.IsPlayerCreated && !isOverseer)
            {
                var botsLayout = Singleton<BotsLayoutManager>.Instance.GetBotsLayout(ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId);
                // The total comes from the target's bots layout scaled by the own planet level.
                victoryLoot = LootCalculator.GetTotalLootFromBots(botsLayout, ClientCache.OwnBuildingCommonPlanet.Level);
            }
            else
            {
                victoryLoot = new ResourceGroupConstant();
            }
            return victoryLoot;
        }

        private ResourceGroupConstant HandleLoadingPlayerComplete(ResourceGroupConstant victoryLoot)
        {
            // The loot is based on both players' data, the target buildings loaded into the view
            // state, and the own planet level.
            victoryLoot = LootCalculator.GetTotalLoot(
                ClientCache.OwnPlayer.GetData(),
                ClientCache.CurrentSelectedPlayer.GetData(),
                _viewState.Buildings,
                ClientCache.OwnBuildingCommonPlanet.Level);
            return victoryLoot;
        }

        private void HandleEventLoadingComplete()
        {
            EventInteractionHandler.Instance.Initialize();
            // Once the event instance is won, the attack button is hidden so the event cannot be
            // attacked again.
            if (ClientCache.EventCache.GetEventDataCommonForEvent(ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId).IsInstanceWon)
            {
                AttackButton.SetState(false);
            }
        }
    }
}
