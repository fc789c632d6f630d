/*
 * Chooses between local debug data, coded 0, and server data, coded 1.
 */
namespace LpClient.GameEvents
{
	public enum RunMode
	{
	    DebugLocal = 0,
	    ServerData = 1,
	}
}
