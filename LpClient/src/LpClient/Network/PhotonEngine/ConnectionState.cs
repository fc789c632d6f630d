using ExitGames.Client.Photon;
using UnityEngine;

namespace LpClient.Network.PhotonEngine
{
    /// <summary>
    /// What the engine does each frame and with outgoing requests in one phase of the connection.
    /// </summary>
    public abstract class ConnectionState : IConnectionState
    {
        protected readonly PhotonEngine Engine;

        protected ConnectionState(PhotonEngine engine)
        {
            Engine = engine;
        }

        public abstract void OnUpdate();

        public abstract void SendOperationRequest(OperationRequest request, bool sendReliable, byte channelId, bool encrypt);

        public override string ToString()
        {
            return GetType().Name;
        }
    }

    /// <summary>
    /// No connection: nothing to service, and requests are dropped.
    /// </summary>
    public class Disconnected : ConnectionState
    {
        public Disconnected(PhotonEngine engine) : base(engine)
        {
        }

        public override void OnUpdate()
        {
        }

        public override void SendOperationRequest(OperationRequest request, bool sendReliable, byte channelId, bool encrypt)
        {
            Debug.LogWarning("Request " + request.OperationCode + " not sent: not connected");
        }
    }

    /// <summary>
    /// Connecting and setting up encryption: the peer is serviced so the handshake goes on, but
    /// requests wait for the connection and are dropped.
    /// </summary>
    public class WaitingForConnection : ConnectionState
    {
        public WaitingForConnection(PhotonEngine engine) : base(engine)
        {
        }

        public override void OnUpdate()
        {
            if (Engine.Peer != null)
            {
                Engine.Peer.Service();
            }
        }

        public override void SendOperationRequest(OperationRequest request, bool sendReliable, byte channelId, bool encrypt)
        {
            Debug.LogWarning("Request " + request.OperationCode + " not sent: still connecting");
        }
    }

    /// <summary>
    /// Connected with encryption: the peer is serviced every frame and requests go out through it.
    /// </summary>
    public class Connected : ConnectionState
    {
        public Connected(PhotonEngine engine) : base(engine)
        {
        }

        public override void OnUpdate()
        {
            Engine.Peer.Service();
        }

        public override void SendOperationRequest(OperationRequest request, bool sendReliable, byte channelId, bool encrypt)
        {
            Engine.Peer.OpCustom(request, sendReliable, channelId, encrypt);
        }
    }
}
