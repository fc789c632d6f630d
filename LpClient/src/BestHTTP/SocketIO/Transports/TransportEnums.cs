/*
 * Socket.IO transport lifecycle states and the two transport kinds: polling and WebSocket.
 */
namespace BestHTTP.SocketIO.Transports
{
	public enum TransportStates
	{
		Connecting = 0,
		Opening = 1,
		Open = 2,
		Closed = 3,
		Paused = 4
	}

	public enum TransportTypes
	{
		Polling = 0,
		WebSocket = 1
	}
}
