/*
 * Binds one unit type's level to an input field in the ChooseUnitUi screen. On enable it shows the
 * current squad's level for Type, and SetTroopAmount parses the field and writes the level back.
 */
using UnityEngine;

using System;
using System.Globalization;
using LpClient.Combat.DebugAndTest;
using CommonData.TypeEnums;

namespace LpClient.Combat.UI
{
	public class ChooseUnitLevel : MonoBehaviour
	{
		public UnitType Type;
		public UILabel LevelLabel;
		public UIInput LevelInput;
		private ChooseUnitUi _chooseUnitUi;

		private void Awake()
		{
			_chooseUnitUi = FindObjectOfType<ChooseUnitUi>();
		}

		private void OnEnable()
		{
			_chooseUnitUi = FindObjectOfType<ChooseUnitUi>();
			int level = _chooseUnitUi.Squads[_chooseUnitUi.CurrentSquadNumber].GetUnitTypeLevel(Type);
			LevelInput.value = level.ToString("0");
		}

		public void SetTroopAmount()
		{
			int level = 0;
			// When parsing fails, TryParse leaves level at 0, so 0 is passed to SetLevel.
			int.TryParse(LevelInput.value, NumberStyles.Any, new NumberFormatInfo(), out level);
			_chooseUnitUi.SetLevel(Type, level);
		}
	}
}
