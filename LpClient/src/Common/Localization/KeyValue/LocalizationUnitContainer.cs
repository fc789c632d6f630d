/*
 * Holds localization units in a list, with a key lookup that returns the key itself when no unit
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Localization.KeyValue
{
	public class LocalizationUnitContainer
	{
		private List<LocalizationUnit> _units = new List<LocalizationUnit>();

		public void Load(List<LocalizationUnit> units)
		{
			// Copies the list, so later changes to the caller's list do not reach the container.
			_units = new List<LocalizationUnit>(units);
		}

		public void Add(LocalizationUnit unit)
		{
			_units.Add(unit);
		}

		public string GetValue(string key)
		{
			var localizationUnit = _units.FirstOrDefault(localizationUnit1 => localizationUnit1.Key.Equals(key));

			if (localizationUnit != null)
				return localizationUnit.Value;

			return key;
		}

		public List<LocalizationUnit> GetAll()
		{
			return _units;
		}
	}
}
