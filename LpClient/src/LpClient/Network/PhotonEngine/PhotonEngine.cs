/*
 * Unity component that owns the Photon TCP peer, reacts to its status changes and decides how the
 * client recovers from a lost connection. Connect moves to a waiting state and starts a 15 second
 * watchdog. The peer's Connect status triggers encryption, and EncryptionEstablished switches to
 * the connected state, fetches server time and only then raises OnConnectionEstablished. Sending
 * and per-frame work are delegated to the current State object, while responses and events go to
 * MessageHandler. Lost connections either reload the game or reinitialize the network components,
 * except after a server-initiated drop, which blocks reconnects until the next Connect.
 */
using System;
using System.Diagnostics;
using System.Collections;
using Common.Enum;
using ExitGames.Client.Photon;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.LoadScene;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using SubServerCommon.Utilities;
using TimeProvider = SubServerCommon.Utilities.TimeProvider;
using UnityEngine;

namespace LpClient.Network.PhotonEngine
{
public class PhotonEngine : MonoBehaviour, IPhotonPeerListener, Common.Photon.IPhoton
{
    public delegate void PhotonEngineEvent();

    public delegate void DisconnectEvent(StatusCode statusCode);

    public string ServerAddress;
    public string ApplicationName;

    public event PhotonEngineEvent OnConnectionEstablished = () => { };

    public event DisconnectEvent OnDisconnected = a => { };

    public event PhotonEngineEvent OnDisconnectByServer = () => { };

    private bool _disconnectedByServer;

    public PhotonEngine()
    {
    }

    public PhotonPeer Peer { get; protected set; }
    public ConnectionState State { get; protected set; }
    public MessageHandler MessageHandler { get; set; }
    /// <summary>
    /// Checks the state's runtime type, so WaitingForConnection counts as not connected.
    /// </summary>
    public bool IsConnected { get { return State is Connected; } }
    public static PhotonEngine Instance { get; private set; }
    
    public bool HandlingExternalService { get; set; }

    private void Awake()
    {
        // Set in Awake, so an engine added with AddComponent is reachable through Instance as soon
        // as that call returns.
        Instance = this;
    }

    private void Start()
    {
        // Keeps the engine, its peer and its state alive across scene loads.
        DontDestroyOnLoad(this);

        State = new Disconnected(Instance);

        //Needs to run always, in case we receive messages while config is loading
        Application.runInBackground = true;
    }

    /// <summary>
    /// Only use this if you don't have a precreated PhotonEngine in the scene, otherwise will just use it
    /// </summary>
    public static void UseExistingOrCreateNewPhotonEngine()
    {
        // Looks up by GameObject name; the created object gets the same name, so later calls find
        // it instead of adding a second engine.
        if (GameObject.Find("PhotonEngine") == null)
        {
            var go = new GameObject("PhotonEngine");
            go.AddComponent<PhotonEngine>();
        }
    }

    public void SetAddress(string serverAddress, string applicationName)
    {
        ApplicationName = applicationName;
        ServerAddress = serverAddress;
    }

    public void Connect()
    {
        State = new WaitingForConnection(Instance);
        _disconnectedByServer = false;
        // Each call builds a new peer and replaces Peer.
        Peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        // Photon's DisconnectTimeout is in milliseconds, so this is 60 seconds.
        Peer.DisconnectTimeout = 60000;
        Peer.Connect(ServerAddress, ApplicationName);
        StartCoroutine(CheckForTimeout());
    }

    private IEnumerator CheckForTimeout()
    {
        yield return new WaitForSeconds(15);

        // Any move out of WaitingForConnection within the 15 seconds, to Connected or
        // Disconnected, cancels the popup.
        if (State.GetType() != typeof(WaitingForConnection))
        {
            yield break;
        }

        var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.TimeOut);
        popup.IsClosingOverlayEnabled = false;
        // Accepting the popup reloads the whole game instead of retrying the connection.
        popup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
    }


    public void ReconnectWithDelay()
    {
        // Waits ConnectionRetryInterval seconds, 5 by default, before reinitializing the network
        // components.
        StartCoroutine(Reconnect(PhotonSettings.ConnectionRetryInterval));
    }

    public void StartReconnect()
    {
        // A server-initiated drop sets a flag that skips reconnect attempts until the next
        // Connect clears it.
        if (State.GetType() != typeof(Disconnected) && !_disconnectedByServer)
        {
            var currentState = GameStateManager.Instance.CurrentState();
            // Reloads when no player exists yet or the game state is Attack or None; any other
            // state keeps the session and reconnects in place.
            if (!ClientCache.IsPlayerCreated || currentState == GameState.GameState.Attack || currentState == GameState.GameState.None)
            {
                // Both branches set Disconnected first, so later status callbacks for the same
                // loss fail the state check above and only one recovery starts.
                State = new Disconnected(Instance);
                SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame();
            }
            else
            {
                State = new Disconnected(Instance);
                StartCoroutine(Reconnect(0));
            }
        }
    }

    private IEnumerator Reconnect(int delay)
    {
        //Add a message while we try to see if the server is back
        SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.WaitForConnection();
        
        yield return new WaitForSeconds(delay);
        
        // The reconnect itself is left to InitializeNetworkComponents; this coroutine never calls
        // Connect.
        SingletonMonoBehaviourSimple<NetworkComponent>.Instance.InitializeNetworkComponents();
    }

    public void Disconnect()
    {
        // Peer is null until Connect has run once.
        if (Peer != null)
        {
            Peer.Disconnect();
        }

        // Clears the login flag, so RequestQueue holds back new non-login requests until the next
        // login.
        MessageHandler.OnDisconnect();
        State = new Disconnected(Instance);
    }

    private void Update()
    {
        // State is assigned in Start, which Unity runs before the first Update.
        State.OnUpdate();
    }

    public void SendOp(OperationRequest op, bool sendReliable, byte channelId, bool encrypt)
    {
        State.SendOperationRequest(op, sendReliable, channelId, encrypt);
    }

    public void DebugReturn(DebugLevel level, string message)
    {
    }

    public void OnEvent(EventData eventData)
    {
        MessageHandler.OnEvent(eventData);
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        MessageHandler.OnOperationResponse(operationResponse);
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
        case StatusCode.Connect:
            // The connection only counts as established once encryption completes, in the
            // EncryptionEstablished case.
            Peer.EstablishEncryption();
            break;
        case StatusCode.DisconnectByServer:
            // Set first, so StartReconnect and the other disconnect codes do nothing until Connect
            // clears it, even when called from the handlers raised next.
            _disconnectedByServer = true;
            OnDisconnectByServer();
            OnDisconnected(statusCode);
            MessageHandler.OnDisconnect();
            break;
        case StatusCode.TimeoutDisconnect:
        case StatusCode.DisconnectByServerUserLimit:
        case StatusCode.DisconnectByServerLogic:
        case StatusCode.ExceptionOnConnect:
        case StatusCode.Disconnect:
        case StatusCode.Exception:
            // Skipped after a server-initiated drop, so a later Disconnect status for the same
            // loss starts no reconnect.
            if (!_disconnectedByServer)
            {
                // Runs before the events, so listeners already see State as Disconnected.
                StartReconnect();
                OnDisconnected(statusCode);
                MessageHandler.OnDisconnect();
            }
            break;
        case StatusCode.EncryptionEstablished:
            State = new Connected(Instance);
            GetServerTimeAndFireConnectionEstablished();
            break;
        // Queue warnings are only reported and leave the connection untouched.
        case StatusCode.QueueOutgoingReliableWarning:
        case StatusCode.QueueOutgoingUnreliableWarning:
        case StatusCode.QueueOutgoingAcksWarning:
        case StatusCode.QueueIncomingReliableWarning:
        case StatusCode.QueueIncomingUnreliableWarning:
        case StatusCode.QueueSentWarning:
            MessageHandler.OnUnexpectedStatusCode(statusCode);
            break;
        default:
            // Any status code not listed above is treated as a connection problem and starts
            // recovery.
            MessageHandler.OnUnexpectedStatusCode(statusCode);
            StartReconnect();
            break;
        }
    }

    private void GetServerTimeAndFireConnectionEstablished()
    {
        // Measures the request round trip, which ServerTime.Initialize receives along with the
        // server's time.
        var timeSpan = new Stopwatch();
        timeSpan.Start();
        // GetServerTime is in RequestQueue's allowed list, so this goes out before login.
        MessageHandler.Instance.SendOperation(new GetServerTimeRequest((errorCode, serverTime) =>
        {
            ServerTime.Initialize(serverTime.ServerTime, timeSpan.Elapsed.TotalMilliseconds);
            TimeProvider.Current = ServerTimeProvider.Instance;
            // Raised only once the server time response arrives, so listeners already get server
            // time from TimeProvider.Current.
            OnConnectionEstablished();
        }));
    }
    
    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            // The pause time decides on resume whether the session is too stale to keep.
            ClientCache.LastOnlineTimeStamp = DateTime.UtcNow;
            if (HandlingExternalService)
            {
                Disconnect();
            }
        }
        else if (DateTime.UtcNow - ClientCache.LastOnlineTimeStamp > TimeSpan.FromMinutes(1))
        {
            SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame();
        }
        else if (HandlingExternalService)
        {
            // Connect sets WaitingForConnection and clears the server-drop flag, so the
            // StartReconnect that follows always passes its check and either reloads or
            // reinitializes the network components.
            Connect();
            StartReconnect();
        }
    }
}
}
