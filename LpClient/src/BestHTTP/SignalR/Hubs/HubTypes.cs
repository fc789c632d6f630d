/*
 * SignalR hub contract and callbacks. IHub sends client messages through Call, reports whether it
 * sent a given message id, and receives method calls and server messages. The failure, progress
 * and result delegates pair each reply with the original client message.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
	public interface IHub
	{
		Connection Connection { get; set; }

		bool Call(ClientMessage msg);

		bool HasSentMessageId(ulong id);

		void Close();

		void OnMethod(MethodCallMessage msg);

		void OnMessage(IServerMessage msg);
	}

	public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

	public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);

	public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);

	public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);

	public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}
