/*
 * Classifies event chest rewards as normal, rare or unique.
 */
namespace LpClient.UIRevamped.EventInfo
{
	public enum EventChestRewardType
	{
		Normal,
		Rare,
		Unique,
	}
}
