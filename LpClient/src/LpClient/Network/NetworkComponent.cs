/*
 * Unity singleton that sets up the Photon connection in Awake and passes its connect and
 * disconnect events on to the Pusher wrapper. If more than one object is tagged Photon, this
 * object is destroyed before any setup. Otherwise it survives scene loads unless DestoryOnLoad is
 * set. InitializeNetworkComponents then resolves dependencies through a NetworkCompositionRoot on
 * the same object and starts a ServerStatusFetcher, which is given this component and
 * PusherReconnector.
 */
using System;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Network
{
    public class NetworkComponent : SingletonMonoBehaviourSimple<NetworkComponent>
    {
        public bool UseCustomAddress;
        public string CustomServerAddress;
        public String ServerAddressProvider;
        public bool DestoryOnLoad = false;

        public PusherReconnector PusherReconnector;

        private ServerStatusFetcher _serverStatusFetcher;

        protected override void Awake()
        {
            base.Awake();

            GameObject[] objs = GameObject.FindGameObjectsWithTag("Photon");
            // When the scene already holds another tagged object, this copy destroys itself and
            // skips initialisation.
            if (objs.Length > 1)
            {
                Destroy(gameObject);
                return;
            }

            if (!DestoryOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }

            InitializeNetworkComponents();
        }

        public void InitializeNetworkComponents()
        {
            PhotonEngine.PhotonEngine.UseExistingOrCreateNewPhotonEngine();

            // Removing each handler before adding it keeps one subscription when this method runs
            // more than once against a reused engine.
            PhotonEngine.PhotonEngine.Instance.OnConnectionEstablished -= HandleOnConnected;
            PhotonEngine.PhotonEngine.Instance.OnConnectionEstablished += HandleOnConnected;

            PhotonEngine.PhotonEngine.Instance.OnDisconnected -= HandleOnDisconnected;
            PhotonEngine.PhotonEngine.Instance.OnDisconnected += HandleOnDisconnected;

            // The composition root is resolved before the fetcher is built, so injected fields
            // such as PusherReconnector are set by then.
            var compositionRoot = GetComponent<NetworkCompositionRoot>();
            if (compositionRoot != null)
            {
                compositionRoot.Resolve(this);
            }
            else
            {
                Logging.Logger.ErrorWithOrigin(GetType().Name, "we should never hit this line of code");
            }

            // A new fetcher is made on each call, and starting it looks up the server address and
            // then connects.
            _serverStatusFetcher = new ServerStatusFetcher(this, PusherReconnector);
            _serverStatusFetcher.StartGetServerAddressAndConnect();
        }

        private void HandleOnConnected()
        {
            // A Photon connection triggers a Pusher connect, and a Photon disconnect, with any
            // status code, triggers a Pusher disconnect.
            PusherChannelWrapper.PusherWrapper.Instance.Connect();
        }

        private void HandleOnDisconnected(ExitGames.Client.Photon.StatusCode statusCode)
        {
            PusherChannelWrapper.PusherWrapper.Instance.Disconnect();
        }
    }
}
