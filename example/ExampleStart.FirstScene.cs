using LpClient.GameEvents.Subscribers;
using LpClient.GameSystems;
using LpClient.HelpShift;
using LpClient.Network;
using LpClient.Network.RequestSending;
using LpClient.PushNotification;
using UnityEngine;

namespace Example
{
    // The first scene that Unity loads.
    public static partial class ExampleStart
    {
        // The first scene: the network root, the start flow and the managers it reaches for.
        static void BuildFirstScene(string statusUrl)
        {
            new GameObject("PhotonEngine").AddComponent<LpClient.Network.PhotonEngine.PhotonEngine>();

            var network = new GameObject("NetworkComponent");
            network.tag = "Photon";
            network.AddComponent<MessageTimeOutManager>();
            network.AddComponent<RequestBatcher>();
            network.AddComponent<LpClient.Metrics.NetworkMetricSubscriber>();
            network.AddComponent<NetworkCompositionRoot>();
            var reconnector = network.AddComponent<PusherReconnector>();
            network.SetActive(false);
            var networkComponent = network.AddComponent<NetworkComponent>();
            networkComponent.ServerAddressProvider = statusUrl;
            networkComponent.PusherReconnector = reconnector;
            network.SetActive(true);

            // The initializer outlives the first scene: it loads _MergeScene and reloads the game
            // from any state. First in the scene: its Awake resets the client's static instances.
            Immortal("GameInitializer").AddComponent<GameInitializer>();
            var start = new GameObject("GameStart");
            start.AddComponent<ConfigurationLoader>();
            start.AddComponent<GameStartSubscriber>();
            // Managers that outlive the first scene (the client's DonotDestroyOnLoad): the support and
            // push managers are initialized again where a new player is created in _MergeScene.
            Immortal("HelpShiftManager").AddComponent<HelpShiftManager>();
            Immortal("RemoteNotificationManager").AddComponent<RemoteNotificationManager>();
            Immortal("LocalNotificationManager").AddComponent<LocalNotificationManager>();
            Immortal("GameServiceController").AddComponent<LpClient.GameSystems.Social.GameServiceController>();
            // The events that the player takes part in set their alarms as his state arrives.
            Immortal("AlarmService").AddComponent<AlarmService>();
            var gameStart = start.AddComponent<GameStart>();
            gameStart.LoadingContainer = new GameObject("LoadingContainer").transform;
            var loadingBar = new GameObject("LoadingBar").AddComponent<LpClient.UIRevamped._Generic.BarScaleInstaFill>();
            loadingBar.BarGraphic = new GameObject("LoadingBarGraphic").AddComponent<UI2DSprite>();
            gameStart.LoadingBar = loadingBar;

            var bookmarks = Immortal("GalaxyBookmarkManager").AddComponent<LpClient.GalaxyMap.Manager.GalaxyBookmarkManager>();
            bookmarks.BookmarksContainer = Child(bookmarks.gameObject, "BookmarksContainer").transform;
            bookmarks.NavigationArrowPrefab = ((GameObject)Resources.Load("Prefabs/MapNavigationArrow")).transform;

            var tips = new GameObject("LoadingTipDisplayer");
            tips.AddComponent<LoadingTipDisplayer>().TipLabel = new GameObject("TipLabel").AddComponent<UILabel>();
        }

        static GameObject Immortal(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<LpClient.Utility.Generic.DonotDestroyOnLoad>();
            return go;
        }
    }
}
