/*
 * Turns a battle's per-building damage into a 0 to 100 progress byte. Health-state and event
 * damage-state inputs are first converted into BuildingDamageStateCommon. The core overload then
 * weights each building's maximum health and its damage by a multiplier from the raid progress
 * configuration. Progress is the weighted damage divided by the weighted maximum health.
 */
using System;
using System.Linq;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using IxneBex.Logging.Common;

namespace Common.Logic
{
	/// <summary>
	/// All attacks requires a new pipeline for calculating the progress when a battle is going on. This is to mimic the base station progress though.
	/// Progress not calculated for merges since their progress is based on resources not health of buildings.
	/// Constructed for base attack and raid. Not usable for attacking relicts. 
	/// </summary>
	public class AttackProgressSolver
	{
		private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Damage is derived as the building's max health at its level minus its reported health. A
		/// health state with no matching building throws.
		/// </summary>
		public static byte SolveProgress(BuildingHealthStateCommon[] healthStates, IBuildingData[] stationBuildings)
		{
			var damageStates = healthStates
				.Select(h =>
				{
					var building = stationBuildings.FirstOrDefault(b => b.Id == h.Id);
					if (building == null)
					{
						throw new InvalidOperationException("Could not find station building matching health state with id: " + h.Id);
					}

					return ConvertHealthState(h, building);
				})
				.ToArray();

			return SolveProgress(damageStates, stationBuildings);
		}

		public static byte SolveProgress(EventBuildingDamageStateCommon[] eventDamageStates, IBuildingData[] stationBuildings, EventSubType eventSubType)
		{
			// make sure to re-assign the building type for event station.
			var eventMainBuilding = stationBuildings.First(b => MainBuildingResolver.SolveIfMain((BuildingType)b.Type));
			// This overwrites the Type of the main building inside the caller's array, so the
			// max-health and multiplier lookups below use the converted type. First throws if the
			// array holds no main building.
			eventMainBuilding.Type = (byte)EventLogic.ConvertEventMainBuilding(eventSubType);

			var damageStates = eventDamageStates
				.Select(damageState => new BuildingDamageStateCommon { Id = damageState.Id, Damage = damageState.Damage })
				.ToArray();

			return SolveProgress(damageStates, stationBuildings);
		}

		public static byte SolveProgress(BuildingDamageStateCommon[] damageStates, IBuildingData[] stationBuildings)
		{
			var constant = Conf.Instance.AllianceRaidProgressConstant;
			float maxPoints = 0;
			float points = 0;
			// For example, a building with max health 100 and multiplier 2 and another with 50 and
			// multiplier 1 give maxPoints 250. Damage of 50 to each gives points 150, which is 60
			// percent.
			foreach (var building in stationBuildings)
			{
				var maxHealth = SolveMaxHealth((BuildingType)building.Type, building.Level);
				var damage = SolveDamage(damageStates, building);

				var multiplier = SolveMultiplier(building, constant);
				maxPoints += maxHealth * multiplier;
				points += damage * multiplier;
			}

			return GetProgress(points, maxPoints);
		}

		private static BuildingDamageStateCommon ConvertHealthState(BuildingHealthStateCommon healthState, IBuildingData building)
		{
			var maxHealth = SolveMaxHealth((BuildingType)building.Type, building.Level);
			var damage = maxHealth - healthState.Health;

			return new BuildingDamageStateCommon
			{
				Id = healthState.Id,
				Damage = damage,
				IsDestroyed = healthState.IsDestroyed
			};
		}

		private static int SolveMaxHealth(BuildingType buildingType, int level)
		{
			var buildingConstant = Conf.Instance.GetBuildingConstant(buildingType);
			var maxHealths = buildingConstant.MaxHealth;
			// A level outside the max-health table gives 0, so that building adds nothing to
			// maxPoints.
			if (maxHealths.Length > level)
			{
				return maxHealths[level];
			}
			else
			{
				Log.Warn("no max health found for " + buildingType + " at level " + level);
				return 0;
			}
		}

		private static byte GetProgress(float points, float maxPoints)
		{
			float percentage;			//prevent definite division by zero
			if (points == 0)
			{
				percentage = 0;
			}
			else
			{
				percentage = points / maxPoints;
			}

			// Convert.ToByte rounds to the nearest whole number and throws OverflowException when
			// the value falls outside 0 to 255.
			return Convert.ToByte(100 * percentage);
		}

		private static int SolveDamage(BuildingDamageStateCommon[] damageStates, IBuildingData building)
		{
			var matchingDamageState = damageStates.FirstOrDefault(d => d.Id == building.Id);
			return matchingDamageState == null ? 0 : matchingDamageState.Damage;
		}

		private static int SolveMultiplier(IBuildingData building, AllianceRaidProgressConstant raidProgressConstant)
		{
			var buildingType = (BuildingType)building.Type;
			// The main building and outposts have fixed multipliers. Every other building is
			// weighted by its distance from the origin, and the radius bounds are inclusive. For
			// example, a building at position (3, 4) has magnitude 5, so it falls in the first
			// sector when FirstSectorRadius is 5.
			if (MainBuildingResolver.SolveIfMain(buildingType))
			{
				return raidProgressConstant.StationMultiplier;
			}
			else if (buildingType == BuildingType.Outpost)
			{
				return raidProgressConstant.OutpostMultiplier;
			}

			var vector = new MathUtils.CommonVector2(building.PositionX, building.PositionY);

			if (vector.magnitude <= raidProgressConstant.FirstSectorRadius)
			{
				return raidProgressConstant.FirstSectorMultiplier;
			}

			if (vector.magnitude <= raidProgressConstant.SecondSectorRadius)
			{
				return raidProgressConstant.SecondSectorMultiplier;
			}

			return raidProgressConstant.ThirdSectorMultiplier;
		}
	}
}
