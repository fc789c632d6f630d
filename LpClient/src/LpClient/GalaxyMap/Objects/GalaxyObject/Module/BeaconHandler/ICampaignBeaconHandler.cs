/*
 * Declares navigation on/off toggles and a dialog trigger for a campaign beacon.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler
{
	public interface ICampaignBeaconHandler
	{
		void ActivateNavigation();
		void DeactivateNavigation();
		void TriggerDialog();
	}
}
