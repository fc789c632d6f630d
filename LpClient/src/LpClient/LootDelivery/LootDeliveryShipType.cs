/*
 * Tells loot delivery ships apart by event, capture or raid.
 */
namespace LpClient.LootDelivery
{
	public enum LootDeliveryShipType
	{
		Event,
		Capture,
		Raid,
	}
}
