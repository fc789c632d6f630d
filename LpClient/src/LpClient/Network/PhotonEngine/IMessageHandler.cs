/*
 * Declares the Photon message path. Requests go out through SendOperation, and responses and
 * events come in through OnOperationResponse and OnEvent. Separate callbacks receive unexpected
 * responses, events and status codes.
 */
using Combat.Network.Requests;
using ExitGames.Client.Photon;

namespace LpClient.Network.PhotonEngine
{
    public interface IMessageHandler
    {
        void SendOperation(NetworkRequestBase request);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnEvent(EventData eventData);
        void OnUnexpectedEvent(EventData eventData);
        void OnUnexpectedOperationResponse(OperationResponse operationResponse);
        void OnUnexpectedStatusCode(StatusCode statusCode);
    }
}
