/*
 * Drives the unit upgrade panel. On enable it fills stat rows and the cost group for the unit in
 * UnitUpgradeController.CurrentCheckingUpgrade. Its button handlers start, gem-compensate, speed
 * up or instantly complete upgrades. Each action goes through a spend or compensate popup event,
 * and the confirm callback calls the controller, then hides this panel or refreshes the research
 * lab. Only one unit can upgrade at a time, so the upgrade button turns into a speed-up for
 * whichever unit is running. Stat rows show the current value and the gain to the next level.
 */
using System;
using UnityEngine;

using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.Utility.Generic;
using Common.Localization;
using Common;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Logic;
using Common.Logic.GemConversion;
using Common.Enum;
using SubServerCommon.Data.ProcessData;
using Common.MathUtils;
using LpClient.Logging;
using LpClient.UIRevamped.Currency;
using Common.ExtensionMethods;

using LpClient.UIRevamped.ResearchLab;
using LpClient.Network;

namespace LpClient.UIRevamped.UnitUpgrade
{
	public class UnitUpgradeDisplayer : SingletonMonobehaviour<UnitUpgradeDisplayer>
	{
		public UILabel Name;
		public UnitIcon IconSprite;
		public ListEntries UpgradeInfoEntries;
		public CurrencyGroupDisplayer CostEntries;
		public UILabel LongDescription;
		public UILabel UpgradeTimeLabel;
		public UILabel InstantUpgradeCost;
		public CurrencyIcon InstantIcon;
		public UILabel InstantLabel;
		public UILabel UpgradeLabel;
		
		public GameObject SpeedupPopupPrefab;
		
		/// <summary>
		/// Converts resources and seconds into the gem prices used by the instant and speed-up
		/// popups.
		/// </summary>
		private GemConversionLogic _gemConversionLogic = new GemConversionLogic();

        /// <summary>
        /// Read on every access, so rows built later use whatever GenericUnit localization is
        /// current.
        /// </summary>
        private GenericUnitLocalization _panelLocalization
        {
			get { return LocalizationManager.Instance.GenericUnit; }
        }
		
		private UnitClassificationConstant _classification
		{
			get { return Conf.Instance.UnitClassification; }
		}

		/// <summary>
		/// Both lists are cleared so rows from a previously shown unit do not stay.
		/// DisplayProperties clears the info rows again but never the costs.
		/// </summary>
		private void OnEnable()
		{
			UpgradeInfoEntries.ClearEntries();
			CostEntries.ClearEntries();

			DisplayProperties();
		}

		/// <summary>
		/// topLevel is the unit's current level and is also the index into the per-level tables, so
		/// UpgradeCost[topLevel] is the price of reaching topLevel + 1.
		/// </summary>
		public void StartUpgrade()
		{
			var topLevel = Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.Level;
			var unitConstant = Conf.Instance.GetUnitConstant((byte)Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.UnitType);
			var unitLocalization = LocalizationManager.Instance.GetUnitLocalizationData(unitConstant.Type);
			
			// With nothing upgrading, the unit starts upgrading, or a compensate popup offers gems
			// if resources fall short. Otherwise the button speeds up the running upgrade.
			if(Singleton<UnitUpgradeController>.Instance.GetCurrentUpgrading() == null)
			{
				if(CreateBuildingLogic.CheckIfEnoughResources(ClientCache.OwnPlayer, unitConstant.UpgradeCost[topLevel]))
				{
					Singleton<UnitUpgradeController>.Instance.UpgradeUnit(
						unitConstant.Type,
						topLevel,
						unitConstant.UpgradeCost[topLevel].ToResourceGroupCommon());
					
					// The panel and the lab are hidden right after the request is fired, without
					// waiting for the server's answer.
					gameObject.SetState(false);
					SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.SetState(false);
				}
				else
				{
					var cost = Conf.Instance.GetUnitConstant(unitConstant.Type).UpgradeCost[topLevel];
					// SolveExpendables returns a resource part and a gem count. The popup shows
					// the full cost minus that resource part as what is missing, priced at
					// expendables.Gems.
					var expendables = ExpendablesLogic
						.SolveExpendables(
						cost.ToResourceGroupCommon(),
						ClientCache.OwnPlayer);
					
					var difference = cost - expendables.ResourceGroupCommon;
					var popupData = LocalizationManager.Instance.GetPopupLocalizationData(
						PopupType.CompensateMissingResourceUpgradeUnit);
					var content = popupData.Content.Process("UnitName", unitLocalization.Name);
					var showPopupEvent = new ShowCompensatePopupEvent (
						difference, 
						content, 
						expendables.Gems, 
						() => {
							Singleton<UnitUpgradeController>.Instance.UpgradeUnitWithGem(
								unitConstant.Type,
								topLevel,
								expendables.Gems,
								expendables.ResourceGroupCommon);
							
							gameObject.SetState(false);
							SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.UpdateResearchView();
							// Resources are deducted here because the controller's gem-event
							// callback takes none.
							ClientCache.OwnPlayer.LoseResource(expendables.ResourceGroupCommon);
							});
					Events.Fire(showPopupEvent);
				}
			}
			else
			{
				// The running upgrade may belong to a different unit than the one on display.
				SpeedupCurrentUpgrading();
				SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.UpdateResearchView();
			}
		}
		
		public void SpeedupCurrentUpgrading()
		{
			var upgradingData = Singleton<UnitUpgradeController>.Instance.GetCurrentUpgrading();
			var upgradingConstant = Conf.Instance.GetUnitConstant(upgradingData.UnitType);
			var unitLocalization = LocalizationManager.Instance.GetUnitLocalizationData(upgradingConstant.Type);
			
			// Example: an upgrade started at 10:00 with UpgradeTime 3600 seconds finishes at
			// 11:00. At 10:15 the remaining 2700 seconds are priced in gems; the int cast drops
			// fractional seconds.
			var timeFinish = upgradingData.StartTime + 
				TimeSpan.FromSeconds(upgradingConstant.UpgradeTime[upgradingData.Level]);
			
			var remainTime = timeFinish - ServerTime.UtcNow;
			var gemCost = _gemConversionLogic.TimeSecondsToGem((int)remainTime.TotalSeconds);
			var popupData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.SpeedupUpgradingUnit);
			var content = popupData.Content.Process("UnitName", unitLocalization.Name);
			var showPopupEvent = new ShowSpendGemPopupEvent (content, gemCost,
				() => {
					Singleton<UnitUpgradeController>.Instance.SpeedupUpgradeUnit(
						upgradingConstant.Type,
						upgradingData.Level,
						gemCost);
					
					DisplayProperties ();

					if (SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance != null)
					{
						SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.UpdateResearchView();
					}
				});
			Events.Fire(showPopupEvent);
		}

		/// <summary>
		/// The instant price is the resource cost in gems plus the full upgrade time in gems, since
		/// no time has passed. The popup names the level reached, topLevel + 1.
		/// </summary>
		public void InstantUpgrade()
		{
			var topLevel = Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.Level;
			var unitConstant = Conf.Instance.GetUnitConstant((byte)Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.UnitType);
			var unitLocalization = LocalizationManager.Instance.GetUnitLocalizationData(unitConstant.Type);

			var gems = 0;
			var time = unitConstant.UpgradeTime[topLevel];
			gems += _gemConversionLogic.ResourcesToGems(unitConstant.UpgradeCost[topLevel]);
			gems += _gemConversionLogic.TimeSecondsToGem(time);
			var popupData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.InstantUpgradeUnit);
			var content = popupData.Content.Process("UnitName", unitLocalization.Name, "Level",
				(topLevel + 1).ToString());
			var showPopupEvent = new ShowSpendGemPopupEvent (content, gems,
				() => {
					Singleton<UnitUpgradeController>.Instance.InstantUpgradeUnit(
						unitConstant.Type,
						topLevel,
						gems);

					gameObject.SetState(false);
					SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.UpdateResearchView();
					SingletonMonoBehaviourSimple<LpClient.Audio.AudioManager>.Instance.PlaySound(LpClient.Audio.SoundName.GratifyingButton);
				});
			Events.Fire(showPopupEvent);
		}
		
		/// <summary>
		/// Fills the title, info rows, cost group, upgrade time and instant price for
		/// CurrentCheckingUpgrade. With no record, only the two button labels are set.
		/// </summary>
		private void DisplayProperties()
		{
            InstantLabel.text = LocalizationManager.Instance.UITexts.Instant;
            UpgradeLabel.text = LocalizationManager.Instance.UITexts.Upgrade;

			UpgradeInfoEntries.ClearEntries();
			
			if(Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade != null)
			{
				var topLevel = Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.Level;

				var unitConstant = Conf.Instance.GetUnitConstant((byte)Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade.UnitType);
				var unitLocalization = LocalizationManager.Instance.GetUnitLocalizationData(unitConstant.Type);
				
				// nextLevel is capped at the last entry of UpgradeLevelLimit. With a cap of 10,
				// level 9 gives 10, and level 10 gives 10 again, so topLevel equals nextLevel and
				// the health, damage and cost rows are skipped.
				int nextLevel = Mathf.Min(topLevel + 1, unitConstant.UpgradeLevelLimit[unitConstant.UpgradeLevelLimit.Length-1]);
				
				Name.text = LocalizationManager.Instance.UITexts.UnitUpgradeInfoTitle.Process(
					"UnitName", unitLocalization.Name,
					"Level", nextLevel.ToString());
				
				IconSprite.SetIcon(unitConstant.Type);

				if(topLevel != nextLevel)
				{
					displayProperty(_panelLocalization.Health, LineIconType.Health, 
						unitConstant.Health[topLevel], unitConstant.Health[nextLevel]);

					// Unit types not listed in this switch get no damage or heal row.
					switch(unitConstant.Type)
					{
						case UnitType.Cannon:
						case UnitType.DamageDealer1:
						case UnitType.DamageDealer2:
						case UnitType.DamageDealerTierTwo:
						case UnitType.BarrierProjector:
						case UnitType.DamageDealerDroid:
							// The damage rate is per-shot damage times FireRate, and the next
							// value becomes a gain: 10 × 2 now and 12 × 2 next show 20 and 4.
							displayProperty(_panelLocalization.Damage, LineIconType.Damage, 
								unitConstant.Damage[topLevel] * unitConstant.FireRate, 
								unitConstant.Damage[nextLevel] * unitConstant.FireRate);
							break;
						
						case UnitType.ArcherUnit:
							displayProperty(_panelLocalization.Damage, LineIconType.Damage, 
								unitConstant.Damage[topLevel] * unitConstant.FireRate, 
								unitConstant.Damage[nextLevel] * unitConstant.FireRate);
							break;
						
						case UnitType.Dragon:
							displayProperty(_panelLocalization.Damage, LineIconType.Damage, 
								unitConstant.Damage[topLevel] * unitConstant.FireRate, 
								unitConstant.Damage[nextLevel] * unitConstant.FireRate);
							break;
						
						case UnitType.Boar:
							displayProperty(_panelLocalization.Damage, LineIconType.Damage,
								unitConstant.Damage[topLevel] * unitConstant.FireRate, 
								unitConstant.Damage[nextLevel] * unitConstant.FireRate);
							break;
						case UnitType.Mobster:
							displayProperty(_panelLocalization.Damage, LineIconType.Damage,
							                unitConstant.Damage[topLevel] * unitConstant.FireRate, 
							                unitConstant.Damage[nextLevel] * unitConstant.FireRate);
							break;
						
						case UnitType.Cleric:					
						case UnitType.Healer:
							// Heal rows show the negated damage rate; for example, Damage -5 with
							// FireRate 2 shows 10.
							displayProperty(_panelLocalization.Heal, LineIconType.Heal, 
							                -unitConstant.Damage[topLevel] * unitConstant.FireRate, 
							                -(unitConstant.Damage[nextLevel] * unitConstant.FireRate));
							break;
					}

					// Cost is drawn only below the level cap. This method never clears CostEntries
					// itself, so at the cap it keeps what OnEnable left.
					CostEntries.Display(unitConstant.UpgradeCost[topLevel]);
				}
				
				// Speed and range appear as localized words picked by the index GetIndex returns
				// for the value among the classification marks, not as numbers. Range uses the
				// current level's value.
				int speedStat = CommonMathUtils.GetIndex(_classification.MoveSpeedMarks, unitConstant.Speed);
				int rangeStat = CommonMathUtils.GetIndex(_classification.RangeMarks, unitConstant.Range[topLevel]);
				
				displayProperty(_panelLocalization.MoveSpeed, LineIconType.MoveSpeed, _panelLocalization.GetSpeedValue(speedStat));
				displayProperty(_panelLocalization.Range, LineIconType.Range, _panelLocalization.GetRangeValue(rangeStat));
				// The float cast selects the single-number overload, which formats with "0".
				displayProperty(_panelLocalization.UnitSize, LineIconType.UnitSize, (float)unitConstant.SlotFillAmount);
				
				// Like the cost, this is the time to go from the current level to the next.
				UpgradeTimeLabel.text = TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(unitConstant.UpgradeTime[topLevel]));

				var resourceGroup = unitConstant.UpgradeCost[topLevel];
				var time = unitConstant.UpgradeTime[topLevel];
				// The resource cost in gems plus the full upgrade time in gems gives the price
				// shown on the instant button.
				var gems =  _gemConversionLogic.ResourceToGem(resourceGroup) 
					+ _gemConversionLogic.TimeSecondsToGem(time);

				InstantUpgradeCost.text = gems.ToString("0");
				InstantIcon.SetIcon(CurrencyType.Premium);
			}
		}

		/// <summary>
		/// Every overload ends in the four-string one. Single-value rows pass string.Empty as the
		/// next value, and UpgradeInfoLineEntry uses that to hide its increase sign.
		/// </summary>
		private void displayProperty(string name, LineIconType type, float current)
		{
			displayProperty(name, type, current.ToString("0"));
		}
		
		private void displayProperty(string name, LineIconType type, string current)
		{
			displayProperty(name, type, current, string.Empty);
		}
		
		/// <summary>
		/// next is replaced by its gain over current before formatting: current 100 and next 120
		/// show "100" and "20".
		/// </summary>
		private void displayProperty(string name, LineIconType type, float current, float next)
		{
			next = next - current;
			displayProperty(name, type, current.ToString("0"), next.ToString("0"));
		}
		
		/// <summary>
		/// Works like the float overload, for integer stats.
		/// </summary>
		private void displayProperty(string name, LineIconType type, int current, int next)
		{
			next = next - current;
			displayProperty(name, type, current.ToString("0"), next.ToString("0"));
		}
		
		/// <summary>
		/// Appends one row whose data type is the one UpgradeInfoLineEntry.DisplayData accepts.
		/// </summary>
		private void displayProperty(string name, LineIconType type, string value, string nextValue)
		{
			var data = new UpgradeInfoLineEntryData()
			{
				Pre = name,
				Info = value,
				NextInfo = nextValue,
				Type = type
			};
			
			UpgradeInfoEntries.DisplayAdditional(data);
		}
	}
}
