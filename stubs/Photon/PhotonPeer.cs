// Stand-in for the Photon client peer (ExitGames.Client.Photon.PhotonPeer). Nothing goes over a
// socket: operations are queued and handed to the in-process server registered in
// PhotonServerStandIn; Service() passes them on and delivers the queued status changes, responses
// and events to the listener on the caller's thread, as the real peer does.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        static readonly Dictionary<Type, KeyValuePair<SerializeMethod, DeserializeMethod>> s_CustomTypes =
            new Dictionary<Type, KeyValuePair<SerializeMethod, DeserializeMethod>>();

        readonly Queue<OperationRequest> _outgoing = new Queue<OperationRequest>();
        readonly Queue<Action> _incoming = new Queue<Action>();
        bool _encrypted;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            // The protocol is ignored in this stub, and DisconnectTimeout is never used, so no
            // connection times out as one does in Photon.
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; private set; }
        public PeerStateValue PeerState { get; private set; }
        public int DisconnectTimeout { get; set; }

        // Registers how a custom parameter type goes over the wire; values of such types are sent
        // through these methods so both sides get their own copy, as over a real connection.
        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            // Only the type is checked here; Photon also refuses a code that is already
            // registered, while this stub never uses the code.
            if (s_CustomTypes.ContainsKey(customType))
            {
                return false;
            }
            s_CustomTypes.Add(customType, new KeyValuePair<SerializeMethod, DeserializeMethod>(serializeMethod, constructor));
            return true;
        }

        public bool Connect(string serverAddress, string applicationName)
        {
            if (PeerState != PeerStateValue.Disconnected)
            {
                return false;
            }
            PeerState = PeerStateValue.Connecting;
            // The server address and application name are ignored, so every connect goes to the
            // in-process handler.
            var server = PhotonServerStandIn.Handler;
            _incoming.Enqueue(() =>
            {
                if (PeerState != PeerStateValue.Connecting)
                {
                    return;
                }
                if (server == null)
                {
                    PeerState = PeerStateValue.Disconnected;
                    Listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
                    return;
                }
                PeerState = PeerStateValue.Connected;
                PhotonServerStandIn.Add(this);
                Listener.OnStatusChanged(StatusCode.Connect);
            });
            return true;
        }

        public void Disconnect()
        {
            if (PeerState == PeerStateValue.Disconnected || PeerState == PeerStateValue.Disconnecting)
            {
                return;
            }
            PeerState = PeerStateValue.Disconnecting;
            _outgoing.Clear();
            _incoming.Clear();
            _incoming.Enqueue(() => Close(StatusCode.Disconnect));
        }

        public bool EstablishEncryption()
        {
            if (PeerState != PeerStateValue.Connected)
            {
                return false;
            }
            _incoming.Enqueue(() =>
            {
                _encrypted = true;
                Listener.OnStatusChanged(StatusCode.EncryptionEstablished);
            });
            return true;
        }

        public bool OpCustom(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
        {
            // sendReliable and channelId are ignored here, so every operation arrives and in
            // order, unlike Photon, where unreliable sends may be lost.
            if (PeerState != PeerStateValue.Connected || (encrypt && !_encrypted))
            {
                return false;
            }
            _outgoing.Enqueue(new OperationRequest
            {
                OperationCode = operationRequest.OperationCode,
                Parameters = OverWire(operationRequest.Parameters)
            });
            return true;
        }

        public void Service()
        {
            while (_outgoing.Count > 0 && PeerState == PeerStateValue.Connected)
            {
                var response = PhotonServerStandIn.Handler.Handle(_outgoing.Dequeue());
                if (response != null)
                {
                    response.Parameters = OverWire(response.Parameters);
                    _incoming.Enqueue(() => Listener.OnOperationResponse(response));
                }
            }
            while (_incoming.Count > 0)
            {
                _incoming.Dequeue()();
            }
        }

        internal void Receive(EventData eventData)
        {
            var copy = new EventData { Code = eventData.Code, Parameters = OverWire(eventData.Parameters) };
            _incoming.Enqueue(() => Listener.OnEvent(copy));
        }

        void Close(StatusCode statusCode)
        {
            PeerState = PeerStateValue.Disconnected;
            _encrypted = false;
            PhotonServerStandIn.Remove(this);
            Listener.OnStatusChanged(statusCode);
        }

        static Dictionary<byte, object> OverWire(Dictionary<byte, object> parameters)
        {
            if (parameters == null)
            {
                return new Dictionary<byte, object>();
            }
            var copy = new Dictionary<byte, object>(parameters.Count);
            foreach (var pair in parameters)
            {
                copy.Add(pair.Key, OverWire(pair.Value));
            }
            return copy;
        }

        static object OverWire(object value)
        {
            if (value == null)
            {
                return null;
            }
            KeyValuePair<SerializeMethod, DeserializeMethod> methods;
            if (s_CustomTypes.TryGetValue(value.GetType(), out methods))
            {
                return methods.Value(methods.Key(value));
            }
            var array = value as Array;
            if (array != null && !(value is byte[]))
            {
                var copy = Array.CreateInstance(value.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(OverWire(array.GetValue(i)), i);
                }
                return copy;
            }
            var bytes = value as byte[];
            return bytes != null ? bytes.Clone() : value;
        }
    }
}
