/*
 * SignalR connection types: connection states from Initial to Closed, server message kinds,
 * protocol versions stored in a byte, the request kinds a connection issues (negotiate, connect,
 * start, poll, send, reconnect, abort, ping) and the three transports. The delegates report
 * lifecycle, errors, non-hub messages and state changes, and they expose each HTTP request with
 * its RequestTypes kind.
 */
namespace BestHTTP.SignalR
{
	public enum ConnectionStates
	{
		Initial = 0,
		Authenticating = 1,
		Negotiating = 2,
		Connecting = 3,
		Connected = 4,
		Reconnecting = 5,
		Closed = 6
	}

	public enum MessageTypes
	{
		KeepAlive = 0,
		Data = 1,
		Multiple = 2,
		Result = 3,
		Failure = 4,
		MethodCall = 5,
		Progress = 6
	}

	public delegate void OnClosedDelegate(Connection connection);

	public delegate void OnConnectedDelegate(Connection connection);

	public delegate void OnErrorDelegate(Connection connection, string error);

	public delegate void OnNonHubMessageDelegate(Connection connection, object data);

	public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);

	public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

	public enum ProtocolVersions : byte
	{
		Protocol_2_0 = 0,
		Protocol_2_1 = 1,
		Protocol_2_2 = 2
	}

	public enum RequestTypes
	{
		Negotiate = 0,
		Connect = 1,
		Start = 2,
		Poll = 3,
		Send = 4,
		Reconnect = 5,
		Abort = 6,
		Ping = 7
	}

	public enum TransportTypes
	{
		WebSocket = 0,
		ServerSentEvents = 1,
		LongPoll = 2
	}
}
