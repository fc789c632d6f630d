/*
 * Socket.IO callback signatures for events and acknowledgements, taking variable arguments.
 */
namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);

	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
