/*
 * Exposes two alliance flags: current membership and whether the player can join.
 */
namespace LpClient.UIRevamped.ActivityLog
{
	public interface IClientCache
	{
		bool IsInAlliance { get; }
		bool CanJoinAlliance { get; }
	}
}
