/*
 * Sets up and tears down a game session. InitPreliminary resets client-wide caches and channels
 * and starts the Facebook SDK. InitGame then builds the own-player managers and either passes them
 * to OwnPlayerInitializer for an existing player or sets up the tutorial locally for a new one.
 * InitMapDebug chains three server requests, each sent from the previous callback, before
 * switching to the galaxy map. LoadMergedScene streams in "_MergeScene" while feeding the loading
 * bar, and ReloadGame destroys persistent objects and reloads scene 0.
 */
using System;
using System.Collections;
using System.Linq;
using Combat;
using Combat.Network.Requests.StaticMap;
using CommonData;
using CommonData.EntityCommons;
using Facebook.Unity;
using LpClient.AssetStreaming;
using LpClient.BuildingSystem;
using LpClient.ChatSystem;
using LpClient.ChatSystem.FriendList;
using LpClient.DailyTasks;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Manager.MapSystem.Access;
using LpClient.GameEvents;
using LpClient.GameEvents.Subscribers;
using LpClient.GameState;
using LpClient.Logging;
using LpClient.Network.PhotonEngine;
using LpClient.Player;
using LpClient.PusherChannelWrapper;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using IxneBex.Logging.Common;
using LpClient.IAP;
using LpClient.Tutorial; 
using LpClient.Threading;
using NewGalaxyObjectType = CommonData.TypeEnums.GalaxyObjectType;

namespace LpClient.GameSystems
{
    public class GameInitializer : SingletonMonoBehaviourSimple<GameInitializer>
    {
        /// <summary>
        /// Both branches end in onDone: the existing-player path hands it to OwnPlayerInitializer,
        /// which decides when it runs, while the new-player path calls it synchronously at the end.
        /// </summary>
        public void InitGame(Action onDone)
        {
            // The managers are replaced on every call, so earlier state in them is dropped; they
            // are built before the branch because the existing-player initializer takes them as
            // arguments.
            ClientCache.OwnBuildingManager = new OwnBuildingManager();
            ClientCache.OwnPlayerManager = new OwnPlayerManager();
            
            if (ClientCache.IsPlayerCreated)
            {
                var initializer = new OwnPlayerInitializer(ClientCache.OwnBuildingManager, ClientCache.OwnPlayerManager);
                initializer.Initialize(onDone);
            }
            else
            {
                // A new player owns no buildings yet.
                ClientCache.OwnBuildings = new System.Collections.Generic.List<BuildingCommon>();
                MapManager.Initialize();
                TutorialLogic.InitTutorialMap();
                
                ClientCache.CheckpointManager = new Tutorial.TutorialChecker.CheckpointManager();
                ClientCache.OwnCapturedPlanets.AddCapturedDataCommon(new CapturedDataCommon());
                
                PurchaseManager.Instance.Initialize();

                BotsLayoutManager.Instance.Initialize();
                ClientCache.AllianceCache.InitializeTutorialAlliance();
                
                DailyTaskController.Instance.Start();
                
                // Runs synchronously here, only after every tutorial step above has finished.
                onDone();
            }
        }

        /// <summary>
        /// The requests nest, so the order is fixed: player, then all clusters, then buildings.
        /// </summary>
        public void InitMapDebug()
        {
            MessageHandler.Instance.SendOperation(new GetPlayerRequest((s, player) =>
            {
                BotsLayoutManager.Instance.Initialize();

                ClientCache.OwnPlayer = player;
                ClientCache.CurrentSelectedPlayer = player;
                // Marks the player's own object as the current selection, so code that branches on
                // the selected object's Type (such as GestureParametersController.SetParams)
                // treats the view as the player's own base.
                ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon()
                {
                    TargetId = player.Id, Type = (byte)NewGalaxyObjectType.Own
                };
                
                MapManager.InitializeMapDebug();
            
                MessageHandler.Instance.SendOperation(new GetAllClustersRequest((resultCode, allClusters) =>
                {
                    MapManager.Instance.CacheRepository.InitGalaxyMap(allClusters);
                    // Needs a MapAccessInitializer in a loaded scene; FindObjectOfType returns
                    // null otherwise.
                    var mapAccessInitializer = FindObjectOfType<MapAccessInitializer>();
                    mapAccessInitializer.InitMapAccess();

                    MessageHandler.Instance.SendOperation(new GetBuildingsRequest((resultCode2, buildings) =>
                    {
                        ClientCache.OwnBuildings = buildings.ToList();
                        // This is the last step of the chain, so the state switch comes only after
                        // the buildings are cached.
                        GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap);
                    }));
                }));
            }));
        }

        protected override void Awake()
        {
            base.Awake();
            // Runs each time this component awakes, so a scene loaded again by ReloadGame starts
            // with fresh Events and UnitTrainedManager instances, a cleared name cache and a reset
            // dispatcher.
            InitStaticInstances();
        }

        private void InitStaticInstances()
        {
            Events.InitializeInstance();
            UnitTrainedManager.InitializeInstance();
            GalaxyMap.Objects.GalaxyObject.NewGalaxyObjectCommonExtension.ResetNameCache();
            Threading.Dispatcher.Instance.Reset();
        }
        
        public void InitPreliminary()
        {
            LogManager.SetLoggerFactory(new UnityLoggerFactory());
            
            ClientCache.Reset();
            LoadingTipDisplayer.Instance.DisplayTip();
            GridManager.CacheGrid();
            PushChannelContainer.Instance.Dispose();
            ChatChannelManager.Instance.Dispose();
            FriendList.Instance.Dispose();
            // The first callback runs when the SDK finishes initializing and logs the activate
            // event; the second receives visibility changes, which OnHideUnity ignores.
            FB.Init(() =>
            {
                FB.LogAppEvent("fb_mobile_activate_app");
            }, OnHideUnity);
        }

        private void OnHideUnity(bool isGameShown)
        {
            //Do Nothing
        }
        
        /// <summary>
        /// While the saved Facebook-connecting flag is true, nothing is torn down and no reload
        /// happens.
        /// </summary>
        public void ReloadGame()
        {
            var isFbConnecting = PersistentData.LoadData<bool>(AccountSettingManager.FACEBOOK_CONNECTING_IN_PROGRESS);
            if (isFbConnecting == false)
            {
                Destroy(Network.PhotonEngine.PhotonEngine.Instance.gameObject);
                DonotDestroyOnLoad.CleanUpImmortalObjects();
                MapManager.Dispose();
                SceneManager.LoadScene(0);
            }
        }

        #region Load Merged Scene
        public void LoadMergedScene(Action<float> updateLoadingBar, Action<float> updateLoadingBarProgressively)
        {
            StartCoroutine(LoadMergedSceneAsync(updateLoadingBar, updateLoadingBarProgressively));
        }

        private IEnumerator LoadMergedSceneAsync(Action<float> updateLoadingBar,
            Action<float> updateLoadingBarProgressively)
        {
            // The first 0.8 of the bar covers the steps before this one; the scene load fills the
            // remaining 0.2.
            updateLoadingBarProgressively(0.8f);

            // The scene load does not start until the game service controller stops processing;
            // the coroutine waits one frame per check.
            while (LpClient.GameSystems.Social.GameServiceController.Instance.IsProcessing)
            {
                yield return null;
            }

            var asyncOp = SceneManager.LoadSceneAsync("_MergeScene");
            
            var debugTime = 5f;
            
            updateLoadingBarProgressively(1.0f);
            while (!asyncOp.isDone)
            {
                if (debugTime >= 5f)
                {
                    debugTime = 0.0f;
                }

                debugTime += Time.deltaTime;

                // Dividing by 5 maps load progress 0..1 onto 0..0.2, so the bar moves from 0.8 to
                // 1.0; for example, progress 0.5 gives 0.8 + 0.1 = 0.9.
                var progress = asyncOp.progress / 5f;
                updateLoadingBar(0.8f + progress);

                yield return null;
            }

            updateLoadingBar(1.0f);
            
            ProceedToLoadGame("_MergeScene");
        }

        /// <summary>
        /// SetActiveScene makes the merged scene the one that receives newly instantiated objects
        /// and the one whose lighting settings apply. Setting sleepTimeout to SystemSetting returns
        /// screen sleep to the device setting.
        /// </summary>
        private void ProceedToLoadGame(string mainScene)
        {
            Events.Fire(new MergeSceneLoadedEvent());
            Destroy(GameStart.Instance.gameObject);
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(mainScene));
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        #endregion

    }
}
