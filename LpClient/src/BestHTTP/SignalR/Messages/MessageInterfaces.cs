/*
 * SignalR message contracts: hub messages carry an invocation id, and server messages report their
 * type and parse raw data.
 */
namespace BestHTTP.SignalR.Messages
{
	public interface IHubMessage
	{
		ulong InvocationId { get; }
	}

	public interface IServerMessage
	{
		MessageTypes Type { get; }

		void Parse(object data);
	}
}
