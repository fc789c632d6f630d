/*
 * Error categories a Socket.IO connection can report, from transport errors to custom ones.
 */
namespace BestHTTP.SocketIO
{
	public enum SocketIOErrors
	{
		UnknownTransport = 0,
		UnknownSid = 1,
		BadHandshakeMethod = 2,
		BadRequest = 3,
		Internal = 4,
		User = 5,
		Custom = 6
	}
}
