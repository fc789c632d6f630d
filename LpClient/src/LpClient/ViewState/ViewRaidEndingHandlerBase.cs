/*
 * Abstract base for raid-ending handlers. The protected constructor stores a station raid
 * refresher and a station health refresher for subclasses, and each subclass must implement
 * OnAttackStart.
 */
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.AllianceStation;

namespace LpClient.ViewState {
	public abstract class ViewRaidEndingHandlerBase
	{
		protected StationRaidRefresher RaidRefresher;
		protected StationHealthRefresher HealthRefresher;

		public abstract void OnAttackStart();

		protected ViewRaidEndingHandlerBase(StationRaidRefresher raidRefresher, StationHealthRefresher healthRefresher)
		{
			RaidRefresher = raidRefresher;
			HealthRefresher = healthRefresher;
		}
	}
}
