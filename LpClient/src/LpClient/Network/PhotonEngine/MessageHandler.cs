/*
 * Singleton bridge between the Photon peer listener and the client's request and response handler
 * chains. Initialize stores the two chains and the parameter key that carries the message subcode,
 * then registers itself with PhotonEngine.Instance, which forwards operation responses here.
 * Outgoing requests go straight to the request chain. Responses carrying that key are announced
 * through OnMessageReceived and then handed to the response chain. Login state is set by a
 * LoginWithDeviceId response and cleared by Initialize and OnDisconnect; setting it true raises
 * OnLoggedIn.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using ExitGames.Client.Photon;
using LpClient.Network.RequestSending;

namespace LpClient.Network.PhotonEngine
{
public class MessageHandler : IMessageHandler
{
    public event Action<OperationResponse, MessageSubCode> OnMessageReceived = (a, b) => { };

    public event LogInHandler OnLoggedIn = () => { };

    public delegate void LogInHandler();

    private static readonly MessageHandler _instance = new MessageHandler();
    private byte _subOperationCode;
    private bool _isLoggedIn;

    private IRequestHandler _requestHandler;
    private IResponseHandler _responseHandler;

    private MessageHandler()
    {
    }

    public static MessageHandler Instance
    {
        get { return _instance; }
    }

    public bool HasRequestsQueued
    {
        get { return false; }
    }

    public bool IsLoggedIn
    {
        get { return _isLoggedIn; }
        // Raises OnLoggedIn on every assignment of true, even when already logged in; assigning
        // false raises nothing.
        private set
        {
            _isLoggedIn = value;
            if (value)
            {
                OnLoggedIn();
            }
        }
    }

    public void Initialize(IRequestHandler requestHandler, IResponseHandler responseHandler, byte subOperationCode = 0)
    {
        _subOperationCode = subOperationCode;
        IsLoggedIn = false;

        _requestHandler = requestHandler;
        _responseHandler = responseHandler;

        // Needs PhotonEngine.Instance to exist already, which that component sets in its Awake.
        PhotonEngine.Instance.MessageHandler = this;
    }

    public void SendOperation(NetworkRequestBase networkRequest)
    {
        _requestHandler.Send(networkRequest);
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        // Responses without the subcode parameter go to the empty unexpected-response handler and
        // reach no callbacks.
        if (operationResponse.Parameters.ContainsKey(_subOperationCode))
        {
            var subCode = (MessageSubCode)operationResponse.Parameters[_subOperationCode];
            OnMessageReceived(operationResponse, subCode);

            // Unboxing cast: the OperationId value must be a boxed int, or this throws.
            var requestId = (int)operationResponse.Parameters[(byte)ParameterCode.OperationId];
            var errorCode = (ErrorCode)operationResponse.ReturnCode;
            _responseHandler.HandleResponse(errorCode, requestId, subCode, operationResponse.Parameters);

            // Runs after HandleResponse, so the login request's own callbacks finish before
            // OnLoggedIn releases the requests that waited for login.
            if (subCode == MessageSubCode.LoginWithDeviceId)
            {
                IsLoggedIn = true;
            }
        }
        else
        {
            OnUnexpectedOperationResponse(operationResponse);
        }
    }

    public void OnDisconnect()
    {
        IsLoggedIn = false;
    }

    public void OnEvent(EventData eventData)
    {
    }

    public void OnUnexpectedEvent(EventData eventData)
    {
    }

    public void OnUnexpectedOperationResponse(OperationResponse operationResponse)
    {
    }

    public void OnUnexpectedStatusCode(StatusCode statusCode)
    {
    }
}
}
