/*
 * Gives implementers one member that hands out their Photon client peer.
 */
using ExitGames.Client.Photon;

namespace Common.Photon
{
    public interface IPhoton
    {
        PhotonPeer Peer { get; }
    }
}
