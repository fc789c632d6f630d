/*
 * Server-sent event types: callback signatures for errors, events, messages, general
 * notifications, retries and state changes, plus the states from Initial to Closed. The retry
 * callback returns bool, so the handler decides whether to retry.
 */
namespace BestHTTP.ServerSentEvents
{
	public delegate void OnErrorDelegate(EventSource eventSource, string error);

	public delegate void OnEventDelegate(EventSource eventSource, Message message);

	public delegate void OnGeneralEventDelegate(EventSource eventSource);

	public delegate void OnMessageDelegate(EventSource eventSource, Message message);

	public delegate bool OnRetryDelegate(EventSource eventSource);

	public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

	public enum States
	{
		Initial = 0,
		Connecting = 1,
		Open = 2,
		Retrying = 3,
		Closing = 4,
		Closed = 5
	}
}
