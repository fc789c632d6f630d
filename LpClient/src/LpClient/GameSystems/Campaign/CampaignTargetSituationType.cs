/*
 * Lists campaign target situations: seen, scouted, won, activated, first lost.
 */
namespace LpClient.GameSystems.Campaign
{
	public enum CampaignTargetSituationType
	{
		See,
	    Scout,
	    Win,
	    Activate,
	    FirstLost,
	}
}
