using Common.NetworkCodes;

namespace Combat.Network.Requests
{
    /// <summary>
    /// A request the message handler can send and answer: its subcode, its id and time in flight,
    /// and the callbacks for the reply.
    /// </summary>
    public interface INetworkRequest
    {
        MessageSubCode MessageSubCode { get; }
        int RequestId { get; set; }
        float TimeSinceSending { get; set; }
        void CallTheCallBack(short errorCode, object o);
        void CallTheReverseCallBack(ErrorCode errorCode, byte subErrorCode);
    }
}
