/*
 * Keeps one upgrade record per unit type for the controller. The table is seeded with idle level-1
 * records for the six listed types and then overwritten by server data.
 */
using System;
using System.Collections.Generic;

using CommonData.EntityCommons;
using CommonData.TypeEnums;

using Common;

using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.UIRevamped.UnitUpgrade
{
	public class UnitUpgrades
	{
		// The portal's six units, as the configuration and the server's unit upgrades name them.
		public static UnitType[] UnitTypes = new[] 
		{ 
			UnitType.Healer,
			UnitType.BarrierProjector,
			UnitType.DamageDealerTierTwo,
			UnitType.DamageDealer1,
			UnitType.DamageDealer2,
			UnitType.DamageDealerDroid
		};
		
		/// <summary>
		/// Values are the live records handed out by GetUpgradeStatus, so callers change them in
		/// place.
		/// </summary>
		private readonly Dictionary <UnitType, UnitUpgradeCommon> _unitUpgrades
											 = new Dictionary<UnitType, UnitUpgradeCommon>();

		public UnitUpgrades()
		{
			foreach(var unitType in UnitTypes)
			{
				_unitUpgrades.Add(unitType, new UnitUpgradeCommon(){
					IsUpgrading = false, 
					Level = 1, 
					StartTime = DateTime.MinValue,  
					UnitType = (int)unitType
				});
			}
		}
		
		/// <summary>
		/// A null input is ignored. Each incoming record replaces the default for its type, types
		/// outside UnitTypes are added, and a later duplicate wins over an earlier one.
		/// </summary>
		public void Initialize(IEnumerable<UnitUpgradeCommon> unitUpgrades)
		{
			if(unitUpgrades != null)
			{
				foreach(var unitUpgrade in unitUpgrades)
				{
					var type = (UnitType)unitUpgrade.UnitType;
					if(_unitUpgrades.ContainsKey(type))
					{
						_unitUpgrades[type] = unitUpgrade;
					}
					else
					{
						_unitUpgrades.Add(type, unitUpgrade);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns null for a type that was neither seeded nor loaded, and for every type after
		/// Clear.
		/// </summary>
		public UnitUpgradeCommon GetUpgradeStatus(UnitType type)
		{
			if(_unitUpgrades.ContainsKey(type))
			{
				return _unitUpgrades[type];
			}
			return null;
		}
		
		public void Clear()
		{
			_unitUpgrades.Clear();
		}
		
		/// <summary>
		/// Returns the first record flagged as upgrading in dictionary enumeration order, or null
		/// when none is.
		/// </summary>
		public UnitUpgradeCommon GetCurrentUpgrading()
		{
			foreach(var kp in _unitUpgrades)
			{
				if(kp.Value.IsUpgrading)
				{
					return kp.Value;
				}
			}
			
			return null;
		}
	}
}
