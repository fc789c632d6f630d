/*
 * Callback that reports a SignalR transport's old and new state.
 */
namespace BestHTTP.SignalR.Transports
{
	public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
