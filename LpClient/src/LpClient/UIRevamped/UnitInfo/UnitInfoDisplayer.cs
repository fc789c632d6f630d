/*
 * Fills a unit information panel each time it is enabled, using the type and level of the upgrade
 * controller's current checking upgrade. It writes the header and icon, then adds one info line
 * per stat. Each line goes through the DisplayProperty overloads, which all end in the string
 * overload; that overload builds an InfoLineEntryData whose tooltip text is chosen by the line's
 * icon type. Health and damage lines show a base value plus a bonus scaled by the military station
 * level of the player's alliance. Speed and range are shown as localized classification words, not
 * numbers.
 */
using Common.Constants;
using Common.Localization;
using Common.MathUtils;
using LpClient.Alliance;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.Metrics;
using LpClient.Utility.Generic;
using LpClient.UIRevamped.UnitUpgrade;

namespace LpClient.UIRevamped.UnitInfo
{
	public class UnitInfoDisplayer : AbstractUIDisplayer
	{
		public UILabel Name;

		public UnitIcon IconSprite;

		public GUI.Generic.CollectionEntries.ListEntries InfoEntries;

		public UILabel SubHeader;
		public UILabel LongDescription;

		private GenericUnitLocalization _panelLocalization { get { return Localization.LocalizationManager.Instance.GenericUnit; } }
		private UnitClassificationConstant _classification { get { return Conf.Instance.UnitClassification; } }

		private void OnEnable()
		{
			// The list is cleared first so that re-enabling the panel replaces the lines instead
			// of appending to them. If there is nothing to display, the list stays empty.
			InfoEntries.ClearEntries();

			DisplayProperties();
		}

		private void DisplayProperties()
		{
			if(Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade == null)
			{
				return;
			}
			
			MetricsWrapper.LogUiMetrics("info:unit");

			int level = Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.Level;

			UnitConstant unit = Conf.Instance.GetUnitConstant((byte)Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.UnitType);
			UnitLocalizationData unitData = Localization.LocalizationManager.Instance.GetUnitLocalizationData(unit.Type);

			Name.text = StringLogic.Process(Localization.LocalizationManager.Instance.UITexts.UnitInfoHeader, "Name", unitData.Name, "Level", level.ToString());

			IconSprite.SetIcon(unit.Type);

			OwnAllianceDataCache alliance = GameEvents.ClientCache.AllianceCache.OwnAllianceData;
			int stationLevel = BuildingInfo.BuildingInfoDisplayer.GetStationBonusLevel(GameEvents.ClientCache.OwnPlayer, alliance.Stations, CommonData.TypeEnums.AllianceStationType.MilitaryStation);

			// This is the bonus only, not the boosted total: Health[level] 200 with a 10 percent
			// boost gives 20, shown as "+20" next to "200".
			float health = unit.Health[level] * (Conf.Instance.BoostConstant.DefenceBoostConstant.HealthBoostPercentage[stationLevel] / 100f);
			DisplayProperty(_panelLocalization.Health, LineIconType.Health, unit.Health[level].ToString("0"), health);

			// This is damage per shot times fire rate, and the station bonus is taken from this
			// product in the same way as for health.
			float damage = unit.Damage[level] * unit.FireRate;
			float damageAdded = damage * (Conf.Instance.BoostConstant.DefenceBoostConstant.DamageBoostPercentage[stationLevel] / 100f);

			// Types not listed here get no damage or heal line, and the healer's value is shown
			// with its sign flipped.
			switch (unit.Type)
			{
				case CommonData.TypeEnums.UnitType.DamageDealer1:
				case CommonData.TypeEnums.UnitType.DamageDealer2:
				case CommonData.TypeEnums.UnitType.BarrierProjector:
				case CommonData.TypeEnums.UnitType.DamageDealerTierTwo:
				case CommonData.TypeEnums.UnitType.DamageDealerDroid:
					DisplayProperty(_panelLocalization.Damage, LineIconType.Damage, damage.ToString("0"), damageAdded);
					break;
				case CommonData.TypeEnums.UnitType.Healer:
					DisplayProperty(_panelLocalization.Heal, LineIconType.Heal, (-damage).ToString("0"), damageAdded);
					break;
			}

			// The raw speed and range are turned into indices against the classification mark
			// tables, and those indices pick the localized words.
			int speedIndex = CommonMathUtils.GetIndex(_classification.MoveSpeedMarks, unit.Speed);
			int rangeIndex = CommonMathUtils.GetIndex(_classification.RangeMarks, unit.Range[level]);

			DisplayProperty(_panelLocalization.MoveSpeed, LineIconType.MoveSpeed, _panelLocalization.GetSpeedValue(speedIndex));
			DisplayProperty(_panelLocalization.Range, LineIconType.Range, _panelLocalization.GetRangeValue(rangeIndex));

			DisplayProperty(_panelLocalization.UnitSize, LineIconType.UnitSize, unit.SlotFillAmount);

			SubHeader.text = unitData.InfoSubHeader;
			LongDescription.text = unitData.InfoDescription;
		}

		private void DisplayProperty(string name, LineIconType type, int value)
		{
			DisplayProperty(name, type, value.ToString("0"), string.Empty);
		}

		private void DisplayProperty(string name, LineIconType type, string value)
		{
			DisplayProperty(name, type, value, string.Empty);
		}

		private void DisplayProperty(string name, LineIconType type, string value, float valueAdded)
		{
			// A zero or negative bonus shows no extra text. A positive bonus is rounded by the "0"
			// format, so 0.4 still shows "+0".
			if(valueAdded <= 0f)
			{
				DisplayProperty(name, type, value, string.Empty);
			}
			else
			{
				DisplayProperty(name, type, value, "+" + valueAdded.ToString("0"));
			}
		}

		private void DisplayProperty(string name, LineIconType type, string value, string valueAdded)
		{
			InfoLineEntryData data = new InfoLineEntryData
			{
				Pre = name,
				Info = value,
				AdditionalInfo = valueAdded,
				Type = type,
				ExplainText = Localization.LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(type)
			};

			InfoEntries.DisplayAdditional(data);
		}
	}
}
