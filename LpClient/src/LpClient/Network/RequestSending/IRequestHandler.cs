/*
 * Declares a single Send operation for network requests.
 */
using Combat.Network.Requests;

namespace LpClient.Network.RequestSending
{
    public interface IRequestHandler
    {
        void Send(NetworkRequestBase request);
    }
}
