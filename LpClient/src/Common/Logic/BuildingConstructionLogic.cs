/*
 * Tracks building upgrades that finish at UpdateTimeStamp plus the upgrade time for the current
 * level. It reports the time left and the gem cost of skipping it, and fires a callback for
 * finished upgrades so the caller can finalize them. It also tells whether the player can afford
 * and is allowed the next upgrade.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.ExtensionMethods;
using Common.Logic.GemConversion;
using Common.Constants;

namespace Common.Logic
{
	public class BuildingConstructionLogic
	{
		/// <summary>
		/// One gem converter is shared by all speed-up cost calculations.
		/// </summary>
		private static GemConversionLogic _gemConversionLogic = new BuildingGemConversionLogic();
		public static TimeSpan GetTimeLeft(BuildingCommon buildingCommon, DateTime timeNow)
		{
			TimeSpan timeLeft = TimeSpan.FromMinutes(0);
			var constant = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
			var startTime = buildingCommon.UpdateTimeStamp;
			// UpgradeTime is indexed by the level being upgraded from, because Level only
			// increases when the construction is finalized.
			var timeTick = constant.UpgradeTime[buildingCommon.Level];
			if (startTime + TimeSpan.FromSeconds(timeTick) > timeNow)
			{
				// Once the end time has passed, zero is returned rather than a negative span.
				timeLeft = (startTime + TimeSpan.FromSeconds(timeTick)) - timeNow;
			}
			return timeLeft;
		}

		public static int GetSpeedUpCost(BuildingCommon buildingCommon, DateTime upgradeTime)
		{
			var constant = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
			var endTime = buildingCommon.UpdateTimeStamp.AddSeconds(constant.UpgradeTime[buildingCommon.Level]);
			// The remaining seconds are not clamped, so a time past the end gives a negative count
			// to the gem converter.
			int secondsLeft = Convert.ToInt32((endTime - upgradeTime).TotalSeconds);
			return _gemConversionLogic.TimeSecondsToGem(secondsLeft);
		}

		public static void CheckBuildings(IEnumerable<BuildingCommon> buildings, DateTime timeNow, Action<BuildingCommon> constructionFinishedCallback)
		{
			if (buildings != null)
			{
				foreach (var building in buildings)
				{
					CheckBuilding(building, timeNow, constructionFinishedCallback);
				}
			}
		}

		public static void CheckBuilding(BuildingCommon building, DateTime timeNow, Action<BuildingCommon> constructionFinishedCallback)
		{
			if (building != null)
			{
				if (building.IsUpgrading)
				{
					var result = GetTimeLeft(building, timeNow);
					// Only upgrading buildings whose time has run out reach the callback; null
					// collections and null buildings are skipped.
					if (result.TotalSeconds <= 0)
					{
						constructionFinishedCallback(building);
					}
				}
			}
		}

		public static void FinalizeConstruction(IPlayerData player, BuildingCommon building, DateTime timeNow)
		{
			// Get constant
			var constant = Conf.Instance.GetBuildingConstant(building.Type);
			// Level is raised before XPReward is read, so the reward comes from the new level's
			// entry.
			building.Level++;
			building.IsUpgrading = false;
			player.TotalXP += constant.XPReward[building.Level];
			building.LastGatheredTimeStamp = timeNow; //only for power drain (FUE), would not work without this.
		}

		public static bool IsUpgradable(IBuildingData building, IBuildingData ownPlanet, IPlayerData player)
		{
			var constant = Conf.Instance.GetBuildingConstant(building.Type);
			bool hasResources = false;
			bool reachedLevelLimit = false;

			if (constant != null && constant.UpgradeCost != null && constant.UpgradeLevelLimit != null)
			{
				hasResources = ResourceLogic.Encompass(player.GetResources(), constant.UpgradeCost.GetElement(building.Level));
				if (building.Type == (byte)BuildingType.MilitaryMain)
				{
					// The military main building's limit follows the player's level, while every
					// other building follows the own planet's level. The flag is true while the
					// building is still below that limit.
					reachedLevelLimit = building.Level < constant.UpgradeLevelLimit.GetElement(player.Level);
				}
				else
				{
					reachedLevelLimit = building.Level < constant.UpgradeLevelLimit.GetElement(ownPlanet.Level);
				}
			}

			// If the constant or any of its tables is missing, both flags stay false and the
			// building is reported as not upgradable.
			return hasResources && reachedLevelLimit;
		}
	}
}
