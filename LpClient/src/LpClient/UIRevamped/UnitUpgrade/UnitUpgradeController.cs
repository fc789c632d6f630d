/*
 * Runs unit research on the client. It holds one UnitUpgrades table and fires network events for
 * normal, gem-assisted, instant and sped-up upgrades. Each event's callback then updates the local
 * record. Load replaces the seeded defaults with server data. CurrentCheckingUpgrade is the record
 * the upgrade panel reads; StartUpgrade and InstantUpgrade in the displayer read it without a null
 * check, so SetCurrentChecking must run first. Finishing an upgrade raises the level, grants XP,
 * refreshes the research lab if one exists and fires UnitUpgradeFinishedEvent.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

using Common.Constants;

using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.UnitEvents;
using LpClient.Network;
using LpClient.Utility.Generic;
using LpClient.UIRevamped.ResearchLab;

namespace LpClient.UIRevamped.UnitUpgrade
{
	public class UnitUpgradeController : Singleton<UnitUpgradeController>
	{
		private readonly UnitUpgrades _unitUpgrades = new UnitUpgrades();
		
		/// <summary>
		/// This is the same object stored in the table, so changes made through either this
		/// property or the table are seen by both.
		/// </summary>
		public UnitUpgradeCommon CurrentCheckingUpgrade  { get; set; }

		public void SetCurrentChecking(UnitType type)
		{
			CurrentCheckingUpgrade = GetUpgradeStatus(type);
		}
		
		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="unitUpgrades">Unit upgrades.</param>
		public void Load(UnitUpgradeCommon[] unitUpgrades)
		{
			_unitUpgrades.Initialize(unitUpgrades);
		}
		
		public void UpgradeUnit(UnitType type, int level, ResourceGroupCommon usedResources)
		{
			// The unit is marked as upgrading and the local player pays only on a true result, so
			// a refused request leaves local state untouched.
			var upgradeEvent = new UnitUpgradeEvent(type, level, usedResources, (b) => {
				if(b)
				{
					var unitUpgrade = GetUpgradeStatus(type);
					unitUpgrade.IsUpgrading = true;
					unitUpgrade.StartTime = ServerTime.UtcNow;
					var unitConstant = Conf.Instance.GetUnitConstant(type);
					// Level has not been raised yet, so this is the cost of going from the current
					// level to the next.
					var cost = unitConstant.UpgradeCost[unitUpgrade.Level];
					ClientCache.OwnPlayer.LoseResource(cost);
				}
			});
			Events.Fire(upgradeEvent);
		}

		public void UpgradeUnitWithGem(UnitType type, int level, int gems, ResourceGroupCommon usedResources)
		{
			// This callback does not look at its flag and deducts nothing; UnitUpgradeDisplayer
			// takes the resource share itself after confirming.
			var upgradeEvent = new UnitUpgradeUseGemEvent(type, level, gems, usedResources, (b) => {
				var unitUpgrade = GetUpgradeStatus(type);
				unitUpgrade.IsUpgrading = true;
				unitUpgrade.StartTime = ServerTime.UtcNow;
			});
			Events.Fire(upgradeEvent);
		}
		
		public void InstantUpgradeUnit(UnitType type, int level, int gems)
		{
			var date = ServerTime.UtcNow;
			// The date is taken when the request is made, and the callback finishes the upgrade at
			// once without looking at its flag.
			var instantUpgradeEvent = new UnitInstantUpgradeEvent(type, date, level, gems, (b) => {
				FinishUpgrading(type);	
			});
			Events.Fire(instantUpgradeEvent);
		}
		
		public void SpeedupUpgradeUnit(UnitType type, int level, int gems)
		{
			var date = ServerTime.UtcNow;
			var instantUpgradeEvent = new UnitUpgradeSpeedupEvent(type, date, level, gems, (b) => {
				FinishUpgrading(type);	
			});
			Events.Fire(instantUpgradeEvent);
		}
		        
		public UnitUpgradeCommon GetUpgradeStatus(UnitType type)
		{
			return _unitUpgrades.GetUpgradeStatus(type);
		}
		
		public UnitUpgradeCommon GetCurrentUpgrading()
		{
			return _unitUpgrades.GetCurrentUpgrading();
		}
		
		public void FinishUpgrading(UnitType type)
		{
			var upgradeData = GetUpgradeStatus(type);
			var unitConstant = Conf.Instance.GetUnitConstant(upgradeData.UnitType);
			upgradeData.IsUpgrading = false;
			// Level is raised before the reward lookup, so the XP is read at the new level:
			// finishing level 2 grants UpgradeXPReward[3].
			upgradeData.Level++;
			
			ClientCache.OwnPlayer.TotalXP += unitConstant.UpgradeXPReward[upgradeData.Level];

			// The lab panel may not exist, so it is refreshed only when its instance is present.
			if (SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance != null)
			{
				SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.UpdateResearchView();
			}

			Events.Fire(new UnitUpgradeFinishedEvent());
		}
	}
}
