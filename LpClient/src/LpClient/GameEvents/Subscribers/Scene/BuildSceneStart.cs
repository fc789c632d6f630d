/*
 * Runs the loading sequence of the build scene, which shows either the player's own planet or an
 * alliance station. StartSceneLoading can first wait for a custom configuration, then fires
 * BuildSceneStartEvent with HandleLoadingComplete as its completion callback. Right away it picks
 * a build state from ClientCache: a tutorial state when the player isn't created yet, otherwise an
 * own-player or alliance-object state chosen by the selected galaxy object. Each state's
 * Initialize callback loads buildings through BuildingManager. HandleLoadingPlayerComplete then
 * switches the player or station object groups on and updates the selected player in ClientCache,
 * and HandleLoadingComplete fires BuildSceneLoadedEvent.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Enum;
using Common.Tutorial;
using LpClient.AssetStreaming;
using LpClient.Audio;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.BuildingSystem.UI;
using LpClient.BuildState;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameSystems;
using LpClient.GUI;
using LpClient.GUI.DailyRewardUI;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.Network;
using LpClient.Player;
using LpClient.UIRevamped.StationUpgrade;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using SA.Common.Models;


namespace LpClient.GameEvents.Subscribers.Scene
{
    public class BuildSceneStart : InheritedGameEvents.SceneStart
    {
        /// <summary>
        /// Asked to show its boost once the own-planet buildings have finished loading.
        /// </summary>
        public AllianceSpeedupController AllianceSpeedupController;
        public string CustomConfigName = string.Empty;

        private BuildSceneStartEvent _buildSceneStartEvent;
        private OwnBuildingManager _ownBuildingManager;
        private OwnPlayerManager _ownPlayerManager;
        public DailyRewardButton DailyRewardButton;
        public bool EnableCustomConfig;

        [Header("Debug Settings")]
        public bool EnableFastNetwork;

        public Transform FastNetworkContainer;

        public ConfigurationLoader Loader;

        [Header("Player")]
        public Transform[] PlayerSystems;

        [Header("Station")]
        public Transform[] StationSystems;

        private void Awake()
        {
            EnableFastNetwork = false; 
            if (EnableFastNetwork)
            {
                Events.AddListener<GameStartEvent>(HandleGameStartEvent);
                FastNetworkContainer.gameObject.SetActive(true);
            }      

            GooglePlayUtils.ActionAdvertisingIdLoaded += (result) => { };
            SA.Common.Pattern.Singleton<GooglePlayUtils>.Instance.GetAdvertisingId();
        }

        /// <summary>
        /// Passes false to the daily reward button's state in the player's first session and true
        /// otherwise, then starts native locale detection with a callback that ignores its result.
        /// </summary>
        private void OnEnable()
        {
            DailyRewardButton.SetState(!ClientCache.IsPlayerFirstSession);

            SingletonMonobehaviourReadOnly<CountryCodeLocator>.Instance.DetectLocaleUsingNativePlugins(((b, language) =>{}));
        }

        /// <summary>
        /// Makes the game-start callback begin scene loading with an empty completion action.
        /// </summary>
        private void HandleGameStartEvent(GameStartEvent e)
        {
            e.CallBack += delegate (bool b){StartSceneLoading(delegate () { }); };
        }

        /// <summary>
        /// Entry point of loading: resets the selected player to the own player and keeps the
        /// completion action for the base class. When a Loader is set and EnableCustomConfig is on,
        /// InitEvent waits for OnConfigLoaded. The handler ignores the success flag, so loading
        /// continues whatever that flag reports.
        /// </summary>
        public override void StartSceneLoading(Action callBackLoadingFinished)
        {
            ClientCache.CurrentSelectedPlayer = ClientCache.OwnPlayer;
            _loadingFinishedCallBack = callBackLoadingFinished;

            if (Loader != null && EnableCustomConfig)
            {
                Loader.OnConfigLoaded += delegate (bool s)
                {
                    InitEvent();
                };
                Loader.LoadCustomConfig(CustomConfigName);

                return;
            }

            InitEvent();
        }

        /// <summary>
        /// Fires BuildSceneStartEvent, whose subscribers, such as the local mock-data subscriber,
        /// supply data and later invoke HandleLoadingComplete. It then selects the build state
        /// immediately, without waiting for those subscribers.
        /// </summary>
        private void InitEvent()
        {
            _buildSceneStartEvent = new BuildSceneStartEvent(HandleLoadingComplete);
            ProfilingLog.LogMemory("main scene network pre loading");
            Events.Fire(_buildSceneStartEvent);
            HandleBuildSceneStartEvent();
        }

        /// <summary>
        /// Mirrors the conditional registration in Awake, so the listener is only removed when it
        /// could have been added.
        /// </summary>
        private void OnDisable()
        {
            if (EnableFastNetwork)
            {
                Events.RemoveListener<GameStartEvent>(HandleGameStartEvent);
            }
        }

        private void HandleBuildSceneStartEvent()
        {
            // Leaves the ambient track alone if it is already playing, so returning to the scene
            // doesn't restart it.
            if (AudioManager.Instance.CurrentPlayingMusic != MusicName.GeneralBackgroundAmbient)
            {
                AudioManager.Instance.StopMusic();
                AudioManager.Instance.PlayMusic(MusicName.GeneralBackgroundAmbient, 5);
            }
            _ownPlayerManager = ClientCache.OwnPlayerManager;
            _ownBuildingManager = ClientCache.OwnBuildingManager;
            var allianceCache = ClientCache.AllianceCache;
            BuildStateBase buildState;
            // A player that isn't created yet gets the tutorial build state at the next
            // checkpoint. Its callback applies the player data before loading buildings and ends
            // in HandleLoadingComplete. The early return keeps the selection-based states below
            // from also being built.
            if (!ClientCache.IsPlayerCreated)
            {
                var firstCheckpoint = ClientCache.CheckpointManager.GetNextCheckPoint();
                buildState = new TutorialBuildState(_ownBuildingManager, (TutorialCheckpoint)firstCheckpoint);
                buildState.Initialize(() =>
                {
                    HandleLoadingPlayerComplete(_ownPlayerManager.OwnPlayer.GetData());

                    var buildings = _ownBuildingManager.OwnBuildings.ToArray();
                    ClientCache.CurrentSelectedPlayer = _ownPlayerManager.OwnPlayer;
                    BuildingManager.instance.LoadBuildings(buildings, HandleLoadingComplete);
                });
                return;
            }

            // When no galaxy object is selected, or its type is not one of the cases below, no
            // build state is created here.
            if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null)
            {
                var type = (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type;
                var targetId = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId;
                switch (type)
                {
                    case GalaxyObjectType.Player:
                        buildState = new OwnPlayerBuildState();
                        // Own-planet path: set the daily reward, apply the player data, then load
                        // the own buildings. Only after they have loaded does it fire the
                        // buildings-received and alliance-members events, restore trained units
                        // from the server data, clear the selected coordinate, show the boost,
                        // complete loading and finalize the state, in that order.
                        buildState.Initialize(() =>
                        {
                            if (ClientCache.DailyRewardController != null)
                            {
                                DailyRewardButton.SetReward(ClientCache.DailyRewardController.GetCurrentDayReward());
                            }

                            HandleLoadingPlayerComplete(_ownPlayerManager.OwnPlayer.GetData());

                            var buildings = _ownBuildingManager.OwnBuildings.ToArray();
                            BuildingManager.instance.LoadBuildings(buildings, () =>
                            {
                                Events.Fire(new OwnBuildingsReceivedEvent());
                                Events.Fire(new AllianceMembersReceivedEvent());

                                ClientCache.CurrentSelectedPlayer = _ownPlayerManager.OwnPlayer;

                                UnitTrainedManager.Instance.InitializeTrainedUnitsFromServer(buildings, _ownPlayerManager.Units);
                                ClientCache.CurrentSelectedGalaxyObjectCoordinate = null;
                                AllianceSpeedupController.TryShowBoost();
                                HandleLoadingComplete();
                                buildState.FinalizeInitialization();
                            });
                            // Runs as soon as LoadBuildings has been started, not inside its
                            // completion callback.
                            Singleton<GemGiftController>.Instance.ShowPending();
                        });
                        break;
                    case GalaxyObjectType.AllianceStation:
                    case GalaxyObjectType.CampaignBot:
                        // Uses the first AllianceStationInteractionHandler found among
                        // StationSystems; it stays null if none of them has one.
                        AllianceStationInteractionHandler allianceStationInteractionHandler = null;
                        foreach (var stationSystem in StationSystems)
                        {
                            allianceStationInteractionHandler = stationSystem.GetComponent<AllianceStationInteractionHandler>();
                            if (allianceStationInteractionHandler != null)
                            {
                                break;
                            }
                        }
                        // Alliance stations and campaign bots share the alliance-object state and
                        // are told apart only by this flag.
                        var isCampaignBot = type == GalaxyObjectType.CampaignBot;
                        buildState = new AllianceObjectBuildState(targetId, isCampaignBot, allianceCache, allianceStationInteractionHandler);
                        // Unlike the own-planet path, buildings are loaded first and the player
                        // data is applied afterwards. That data is read from the state once its
                        // Initialize has run.
                        buildState.Initialize(() =>
                        {
                            var stationBuildings = allianceCache.OwnAllianceData.GetStationBuildingsById(targetId);
                            BuildingManager.instance.LoadBuildings(stationBuildings, () =>
                            {
                                HandleLoadingPlayerComplete(((AllianceObjectBuildState)buildState).Player);
                                HandleLoadingComplete();
                                buildState.FinalizeInitialization();
                            });
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Initializes the donation controller before the base completion runs, then checks for an
        /// account connection in progress and announces BuildSceneLoadedEvent.
        /// </summary>
        protected override void HandleLoadingComplete()
        {
            var controller = Singleton<DonationController>.Instance;
            controller.Initialize();
            base.HandleLoadingComplete();
            if (AccountSettingManager.Instance != null)
            {
                AccountSettingManager.Instance.CheckConnectingInProgress();
            }
            Events.Fire(new BuildSceneLoadedEvent());
            ProfilingLog.LogMemory("main scene network loaded");
        }

        private void HandleLoadingPlayerComplete(PlayerCommon playerCommon)
        {
            // The type of the selected object, or Player if nothing is selected. The own-player
            // branch below is written to handle that case.
            var selectedType = ClientCache.CurrentSelectedNewGalaxyObjectCommon != null
                ? (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type
                : GalaxyObjectType.Player;

            // For the own player: store the loaded data as both own and selected player, show the
            // player object groups and hide the station ones, and show the boon bar against the
            // configured cap. When nothing was selected, record a Player selection for the own Id
            // so later code finds one.
            if (playerCommon.Id == ClientCache.OwnPlayer.Id)
            {
                ClientCache.OwnPlayer = (PlayerInfo)playerCommon;
                ClientCache.CurrentSelectedPlayer = (PlayerInfo)playerCommon;
                GameObjectUtils.SetStateAll(StationSystems, false);
                GameObjectUtils.SetStateAll(PlayerSystems, true);
                if (BoonBarManager.Instance != null)
                {
                    BoonBarManager.Instance.DisplayBoonBar(ClientCache.OwnPlayer.CurrentBoonLevel, Conf.Instance.BoonSystemConstant.BoonCap);
                }

                if (ClientCache.CurrentSelectedNewGalaxyObjectCommon == null)
                {
                    ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
                    {
                        TargetId = ClientCache.OwnPlayer.Id,
                        Type = (byte)GalaxyObjectType.Player
                    };
                }
                return;
            }

            // Stations and campaign bots alike are marked as AllianceStation and turn on the
            // station object groups; any other selection leaves the scene state untouched.
            if (selectedType == GalaxyObjectType.AllianceStation || selectedType == GalaxyObjectType.CampaignBot)
            {
                ClientCache.CurrentSelectedPlayer = (PlayerInfo)playerCommon;
                ClientCache.CurrentSelectedPlayer.Type = GalaxyObjectType.AllianceStation;
                GameObjectUtils.SetStateAll(StationSystems, true);
                GameObjectUtils.SetStateAll(PlayerSystems, false);
            }
        }
    }
}
