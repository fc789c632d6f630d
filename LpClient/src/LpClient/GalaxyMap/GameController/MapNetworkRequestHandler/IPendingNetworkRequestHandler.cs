/*
 * Tracks map data requests until their replies arrive. Requests go out through the two send
 * methods, each reply is signalled by its message subcode, and IsDataFetchingCompleted reports
 * when fetching is done.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;

namespace LpClient.GalaxyMap.GameController.MapNetworkRequestHandler
{
    public interface IPendingNetworkRequestHandler
    {
        void SendDataRequest(NetworkRequestBase dataRequest);
        void SendRequiredDataRequest(NetworkRequestBase dataRequest);
        void SignalDataReceived(MessageSubCode messageSubCode);
        bool IsDataFetchingCompleted { get; }
    }
}
