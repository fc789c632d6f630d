// Seam of the Photon client stand-in: the in-process game server plugs in here. PhotonPeer hands
// each operation to Handler.Handle during Service(); the server pushes events to the connected peers
// through PushEvent.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public interface IPhotonServerStandIn
    {
        OperationResponse Handle(OperationRequest request);
    }

    public static class PhotonServerStandIn
    {
        static readonly List<PhotonPeer> s_Peers = new List<PhotonPeer>();

        public static IPhotonServerStandIn Handler { get; set; }

        public static void PushEvent(EventData eventData)
        {
            foreach (var peer in s_Peers.ToArray())
            {
                peer.Receive(eventData);
            }
        }

        internal static void Add(PhotonPeer peer)
        {
            s_Peers.Add(peer);
        }

        internal static void Remove(PhotonPeer peer)
        {
            s_Peers.Remove(peer);
        }
    }
}
