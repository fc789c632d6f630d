/*
 * Base for end-of-combat screens. It groups a flat list of unit casualties into one entry per unit
 * type, each with a count.
 */
using System;
using Common;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat;
using LpClient.Combat.Data;
using System.Collections.Generic;
using System.Linq;

namespace LpClient.Combat.UI
{
	public class AbstractEndUi : AbstractUIDisplayer
	{
		protected UnitCasualtyData[] CreateUnitCasualtyDatas(UnitCommon[] unitCasualties)
		{
			List<UnitCasualtyData> unitCasualtyData = new List<UnitCasualtyData>();
			foreach (UnitCommon unitCasualty in unitCasualties)
			{
				// Each casualty scans the entries built so far. Example: types [2, 2, 5] give {2:
				// 2, 5: 1}, in first-seen order.
				UnitCasualtyData unitData = unitCasualtyData.FirstOrDefault(u => (int)u.UnitType == unitCasualty.Type);
				if (unitData == null)
				{
					unitCasualtyData.Add(new UnitCasualtyData { UnitType = (UnitType)unitCasualty.Type, Amount = 1 });
				}
				else
				{
					unitData.Amount++;
				}
			}

			return unitCasualtyData.ToArray();
		}
	}
}
