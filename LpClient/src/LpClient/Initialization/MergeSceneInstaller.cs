/*
 * Zenject installer for the merge scene. InstallBindings first clears the container and binds this
 * object as the MonoBehaviour. It then wires the galaxy-map start subscribers and their
 * network-request handlers. If ClientCache already holds initial data, it also binds the activity
 * log services and displays the log at once. A static Instance points at the live installer
 * between Awake and OnDestroy.
 */
using CommonData.EntityCommons;
using LpClient.GalaxyMap.GameController;
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.UIRevamped;
using LpClient.UIRevamped.ActivityLog;
using LpClient.Utility.Generic;
using UnityEngine;
using Zenject;
using Common.Logic;

namespace LpClient.Initialization
{
    public class MergeSceneInstaller : MonoInstaller
    {
        /// <summary>
        /// Set in Awake and reset to null in OnDestroy, so it is null before the scene object wakes
        /// and after it is destroyed.
        /// </summary>
        public static MergeSceneInstaller Instance { get; private set; }

        public ActivityLogDisplayer ActivityLogDisplayer;

        //the following two lines only needed in merge scene
        public NormalSubscriber NormalSubscriber;
        public TutorialSubscriber TutorialSubscriber;
        

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public override void InstallBindings()
        {
            // Removes every binding already in this container, so only the bindings made below are
            // in effect.
            Container.UnbindAll();

            Container.Bind<MonoBehaviour>().FromInstance(this);

            InstallSubscriberBindings();

            // Without initial data, only the subscriber bindings exist, and the activity log is
            // neither bound nor displayed.
            var initData = ClientCache.InitialData;
            if (initData != null)
            {
                // The push channel is looked up by the own player's id from the initial data.
                var playerPushChannel = PushChannelContainer.Instance.GetPlayerPushChannel(initData.Player.Id);

                Container.Bind<IActivateLogView>().FromInstance(this.ActivityLogDisplayer).AsSingle();
                Container.Bind<IActivityLogPersistence>().To<ActivityLogPersistence>().AsSingle();
                Container.Bind<IClientCache>().To<ClientCacheWrapper>().AsSingle();
                Container.Bind<ILocalizationData>().To<LocalizationWrapper>().AsSingle();
                Container.Bind<IAlarmService>().FromInstance(SingletonMonoBehaviourSimple<AlarmService>.Instance);
                Container.Bind<IPlayerLevelLogic>().To<PlayerLevelLogic>().AsSingle();
                Container.Bind<PlayerActivityCommon>().FromInstance(initData.PlayerActivity).AsSingle();
                Container.Bind<PlayerPushChannel>().FromInstance(playerPushChannel).AsSingle();
                
                Container.BindInterfacesAndSelfTo<ActivityLogController>().AsSingle();

                // NonLazy makes Zenject create ClientCacheRefresher even though nothing in this
                // installer requests it.
                Container.Bind<ClientCacheRefresher>().AsSingle().NonLazy();

                // Resolving inside InstallBindings builds the controller and its dependencies at
                // once, so every binding it needs must already be registered above this line.
                var controller = Container.Resolve<ActivityLogController>();
                controller.Display();
            }
        }

        /// <summary>
        /// Gives IPendingNetworkRequestHandler and IGalaxyMapStartSubscriber several bindings, each
        /// limited by WhenInjectedInto, so every consumer gets its own implementation. The remote
        /// start subscriber and the alliance status handler get PendingNetworkRequestHandler, and
        /// the tutorial start subscriber gets TutorialPendingNetworkRequestHandler.
        /// </summary>
        private void InstallSubscriberBindings()
        {
            Container.Bind<IPendingNetworkRequestHandler>().To<PendingNetworkRequestHandler>()
                .AsSingle()
                .WhenInjectedInto<GalaxyMapStartRemoteSubscriber>();

            Container.Bind<IPendingNetworkRequestHandler>().To<PendingNetworkRequestHandler>()
                .AsSingle()
                .WhenInjectedInto<MapAllianceStatusHandler>();

            Container.Bind<IPendingNetworkRequestHandler>().To<TutorialPendingNetworkRequestHandler>()
                .AsSingle().WhenInjectedInto<GalaxyMapTutorialSubscriber>();

            // NormalSubscriber receives the remote start subscriber, while TutorialSubscriber
            // receives the tutorial one.
            Container.Bind<IGalaxyMapStartSubscriber>().To<GalaxyMapStartRemoteSubscriber>()
                .AsSingle()
                .WhenInjectedInto<NormalSubscriber>();

            Container.Bind<IGalaxyMapStartSubscriber>().To<GalaxyMapTutorialSubscriber>().AsSingle()
                .WhenInjectedInto<TutorialSubscriber>();                        
            Container.BindInterfacesAndSelfTo<MapAllianceStatusHandler>().AsSingle().NonLazy();
            // Both subscribers are the scene objects from the inspector fields, bound as they are
            // instead of being created by the container.
            Container.BindInterfacesAndSelfTo<NormalSubscriber>().FromInstance(this.NormalSubscriber).AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<TutorialSubscriber>().FromInstance(this.TutorialSubscriber).AsSingle().NonLazy();
            // Resolving forces both scene subscribers to be injected now, while the installer
            // runs.
            Container.Resolve<NormalSubscriber>();
            Container.Resolve<TutorialSubscriber>();
        }
    }
}
