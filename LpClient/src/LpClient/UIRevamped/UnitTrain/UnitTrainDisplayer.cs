/*
 * Drives the unit training panel of one portal. DisplayData must be called first to set the
 * portal, its level and both controllers. After that, UpdateDetails rebuilds one
 * UnitTrainEntryData per type in UnitTypes and pushes the results into the entry widgets in the
 * same order. While shown, the panel listens to the trained-unit manager for that portal and
 * redraws on every change. Train, speedup and clear requests are sent as game events, and local
 * state changes only inside their callbacks. Capacity is counted in slots, where each unit fills
 * its type's SlotFillAmount out of the portal's capacity.
 */
using System;
using System.Collections.Generic;
using Common.Constants;
using Common.Enum;
using Common.ExtensionMethods;
using Common.Localization;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.UnitEvents;
using LpClient.Network;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped.UnitInfo;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.Utility;
using LpClient.Utility.Generic;
using SubServerCommon.Data.ProcessData;
using UnityEngine;
using LpClient.GUI.Generic;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;

namespace LpClient.UIRevamped.UnitTrain
{
	public class UnitTrainDisplayer : MonoBehaviour
	{
		public List<UnitTrainEntry> UnitTrainEntries;

		public UILabel HeaderLabel;

		public UILabel ClearUnitMessage;
		public UILabel ClearUnitOk;
		public UILabel ClearUnitCancel;

		public UILabel CountLabel;
		public UILabel LimitLabel;

		public TimerDisplay TimerDisplay;

		public UIButton SpeedupButton;

		public GameObject SpeedupPopupPrefab;

		public GameObject UnitInfoPrefab;

		private Guid _portalId = Guid.Empty;

		private int _currentAmountFilled;

		private int _portalLevel;

		private UnitTrainedManager _unitTrainedManager;
		private UnitUpgradeController _upgradeController;

		#region Tutorial

		[Header("Tutorial References")]
		public UIWidget TutorialPanelCloseButton;
		public Transform TutorialContentContainer;
		public UIButton TutorialSpeedupButton;
		public UIButton TutorialBackgroundDisableOnClickButton;
		public UIButton TutorialTrainButtonFighter;
		public UIWidget TutorialTrainButtonIconFighter;
		#endregion

		/// <summary>
		/// Setting this value also refreshes CountLabel, so the label always matches the stored
		/// slot count.
		/// </summary>
		public int CurrentAmountFilled
		{
			get
			{
				return _currentAmountFilled;
			}
			private set
			{
				_currentAmountFilled = value;
                CountLabel.text = _currentAmountFilled.ToString();
			}
		}

		/// <summary>
		/// This is the portal capacity at _portalLevel, so it only means something after
		/// DisplayData has set the level.
		/// </summary>
		private int UnitLimit { get { return Conf.Instance.GetBuildingConstant(BuildingType.UberPortal).Capacity[_portalLevel]; } }

		/// <summary>
		/// The order of this array decides which UnitTrainEntry each type fills, because entries
		/// and data are paired by index.
		/// </summary>
		public static readonly UnitType[] UnitTypes = new[] { UnitType.Healer, UnitType.BarrierProjector, UnitType.DamageDealerTierTwo, UnitType.DamageDealer1, UnitType.DamageDealer2, UnitType.DamageDealerDroid };
		// intentionally skipped UnitType.DamageDealerRestricted

		private void Awake()
		{
			// Each entry gets a back-reference so that its Train and DisplayInfo buttons can call
			// into this displayer.
			foreach(UnitTrainEntry entry in UnitTrainEntries)
			{
				entry.Displayer = this;
			}

			PopupContentLocalizationData clearUnitData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.ClearUnit);
			ClearUnitMessage.text = clearUnitData.Content;
			ClearUnitOk.text = clearUnitData.Button1Text;
			ClearUnitCancel.text = clearUnitData.Button2Text;
		}

		private void OnDisable()
		{
			// This removes the same handler that DisplayData registered for the same portal, so a
			// hidden panel stops redrawing.
			_unitTrainedManager.UnRegisterTrainingChangeListener(_portalId, HandleUnitTrainChanged);
			_unitTrainedManager.UnRegisterTrainedChangeListener(_portalId, HandleUnitTrainChanged);
		}

		public void DisplayData(Guid portalId, int portalLevel, UnitTrainedManager trainingController, UnitUpgradeController upgradeController)
		{
			_portalId = portalId;
			_portalLevel = portalLevel;
			_unitTrainedManager = trainingController;
			_upgradeController = upgradeController;

			// The panel is drawn once here; later redraws come from the two listeners, which share
			// one handler.
			UpdateDetails();
			HeaderLabel.text = LocalizationManager.Instance.UITexts.UnitTrainHeader;
			
			_unitTrainedManager.RegisterTrainingChangeListener(_portalId, HandleUnitTrainChanged);
			_unitTrainedManager.RegisterTrainedChangeListener(_portalId, HandleUnitTrainChanged);
		}

		private void HandleUnitTrainChanged()
		{
			UpdateDetails();
		}

		private void UpdateDetails()
		{
			CurrentAmountFilled = _unitTrainedManager.GetFillingAmount(_portalId);
			UpdateTimer();

			List<UnitTrainEntryData> entries = new List<UnitTrainEntryData>();
			int trainingUnits = 0;

			LimitLabel.text = UnitLimit.ToString();

			foreach(UnitType type in UnitTypes)
			{
				// Level 1 is used when there is no upgrade status for the type, and the level
				// indexes the cost and build time tables.
				int level = 1;

				UnitUpgradeCommon upgradeStatus = _upgradeController.GetUpgradeStatus(type);
				UnitConstant unitConstant = Conf.Instance.GetUnitConstant(type);
				UnitLocalizationData unitData = LocalizationManager.Instance.GetUnitLocalizationData(type);
				int unlockedAtPlanetLevel = unitConstant.UnlockAtPlanetLevel;

				if(upgradeStatus != null)
				{
					level = upgradeStatus.Level;
				}

				// A type counts as unlocked once the player's planet level reaches the type's
				// unlock level.
				bool unlocked = unlockedAtPlanetLevel <= GameEvents.ClientCache.OwnBuildingCommonPlanet.Level;

				// UnderLimit asks whether one more unit of this type still fits. For example, with
				// 18 slots filled, a fill amount of 3 and a limit of 20, the sum of 21 exceeds 20,
				// so the train button is disabled.
				UnitTrainEntryData entry = new UnitTrainEntryData
				{
					Type = type,
					Count = _unitTrainedManager.GetTrainedUnitsCount(_portalId, type),
					Total = _unitTrainedManager.GetTotalCount(type, _portalId),
					UnderLimit = CurrentAmountFilled + GetFillingAmount(type) <= UnitLimit,
					Unlocked = unlocked,
					PlanetLevelRequired = unlockedAtPlanetLevel,
					Cost = unitConstant.BuildCost[level],
					TrainTimeSeconds = unitConstant.BuildTime[level],
					Name = unitData.Name
				};

				// Total minus Count is summed over all types, and the speedup button is active
				// only when this sum is positive.
				trainingUnits += entry.Total - entry.Count;
				entries.Add(entry);
			}

			DisplayData(UnitTrainEntries, entries.ToArray());
			SpeedupButton.SetState(trainingUnits > 0);
		}

		public void EnqueueTroop(UnitType type)
		{
			// This repeats the UnderLimit capacity test before any unit or cost is built.
			if(CurrentAmountFilled + GetFillingAmount(type) > UnitLimit)
			{
				// SHOULD NEVER REALLY HAPPEN, SINCE IN THAT CASE THE QUEUE BUTTON IS ALREADY DISABLED
				return;
			}

			UnitUpgradeCommon upgradeStatus = _upgradeController.GetUpgradeStatus(type);
			UnitConstant unitConstant = Conf.Instance.GetUnitConstant(type);
			UnitLocalizationData unitData = LocalizationManager.Instance.GetUnitLocalizationData(type);

			// The new unit gets a fresh id, the current upgrade level or 1, and a build timestamp
			// equal to the portal's last completion time, which is the same value UpdateTimer
			// counts down to.
			UnitCommon unit = new UnitCommon
			{
				Id = Guid.NewGuid(),
				Type = (byte)type,
				Level = (byte)(upgradeStatus != null ? upgradeStatus.Level : 1),
				DropshipId = _portalId,
				BuildTimeStamp = _unitTrainedManager.GetLastCompleteTime(_portalId),
				BuildTimeLevel = (byte)(upgradeStatus != null ? upgradeStatus.Level : 1),
				IsBuilding = true
			};

			// The cost is read at the unit's level. The expendables split of that cost supplies
			// the gem amount and resource part used when the player is short.
			ResourceGroupCommon resourceCost = unitConstant.BuildCost[unit.Level].ToResourceGroupCommon();
			Expendables expendables =
				ExpendablesLogic.SolveExpendables(resourceCost, ClientCache.OwnPlayer);

			// When resources are short, a compensation popup shows the cost minus the player's
			// current resources. Its callback fires the gem-using create event, whose own callback
			// deducts only the resource part of the expendables.
			if(!CreateBuildingLogic.CheckIfEnoughResources(ClientCache.OwnPlayer, resourceCost))
			{
				ResourceGroupCommon missingResources = resourceCost - ClientCache.OwnPlayer.GetResources();
				PopupContentLocalizationData compensateDataResources = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.CompensateMissingResourceTrainUnit);
				string messageResource = StringLogic.Process(compensateDataResources.Content, "UnitName", unitData.Name);

				ShowCompensatePopupEvent resourceEvent = new ShowCompensatePopupEvent(missingResources, messageResource, expendables.Gems, () =>
				{
					Events.Fire(new UnitCreateUseGemEvent(unit, expendables.Gems, expendables.ResourceGroupCommon, success =>
					{
						ClientCache.OwnPlayer.LoseResource(expendables.ResourceGroupCommon);
						_unitTrainedManager.AddTrainingUnit(unit);
					}));
				});

				Events.Fire(resourceEvent);
			}
			else
			{
				// With enough resources, the full cost is deducted and the unit is queued locally,
				// both inside the event callback.
				Events.Fire(new UnitCreateEvent(unit, resourceCost, success =>
				{
					ClientCache.OwnPlayer.LoseResource(resourceCost);
					_unitTrainedManager.AddTrainingUnit(unit);
				}));
			}
		}

		public void SpeedupTrainings()
		{
			if(_unitTrainedManager.IsTraining(_portalId))
			{
				// One timestamp is captured here and used for the total gem cost, each unit's cost
				// and the speedup event, so all three are priced at the same moment.
				DateTime instantCompleteTime = ServerTime.UtcNow;
				UnitCommon[] trainingUnits = _unitTrainedManager.GetTrainingUnits(_portalId).ToArray();

				int cost = UnitTrainingCalculator.GetGemCostForSpeedUp(trainingUnits, instantCompleteTime);

				List<UnitCreationCommon> unitCreationCommons = new List<UnitCreationCommon>();

				foreach(UnitCommon unit in trainingUnits)
				{
					if(unit.IsBuilding)
					{
						int unitCost = UnitTrainingCalculator.GetInstantCompleteCost(unit, instantCompleteTime);
						unitCreationCommons.Add(new UnitCreationCommon(unit, unitCost));
					}
				}

				PopupContentLocalizationData speedupDataCost = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.SpeedupTrainUnit);

				ShowSpendGemPopupEvent gemPopupEvent = new ShowSpendGemPopupEvent(speedupDataCost.Content, cost, () =>
				{
					Events.Fire(new UnitSpeedUpEvent(_portalId, instantCompleteTime, unitCreationCommons.ToArray(), cost, b =>
					{
						_unitTrainedManager.SpeedupTrainingUnits(_portalId);
					}));
				});

				Events.Fire(gemPopupEvent);
			}
		}

		public void ClearUnits()
		{
			Events.Fire(new UnitClearEvent(_portalId, b =>
			{
				_unitTrainedManager.ClearUnits(_portalId);
			}));
		}

		public void DisplayInfo(UnitType type)
		{
			// The controller is told which type to check before the panel is spawned, because
			// UnitInfoDisplayer reads the controller's current upgrade when it is enabled.
			_upgradeController.SetCurrentChecking(type);

			UnitInfoDisplayer info = UiSpawner.UiSpawner.Instance.Spawn<UnitInfoDisplayer>(true);
			info.SetState(true);
		}

		private void UpdateTimer()
		{
			DateTime timeFinished = _unitTrainedManager.GetLastCompleteTime(_portalId);
			double timeLeft = (timeFinished - ServerTime.UtcNow).TotalSeconds;

			// A finish time already in the past is clamped to zero, and when the countdown ends
			// the speedup button is disabled.
			TimerDisplay.SetTimeLeft(Mathf.Max((float)timeLeft, 0f), () =>
			{
				SpeedupButton.SetState(false);
			});

			TimerDisplay.SetState(true);
		}

		private void DisplayData(List<UnitTrainEntry> entries, UnitTrainEntryData[] datas)
		{
			// Entries and data are paired by index up to the shorter length, so widgets beyond the
			// data count keep their previous content.
			for(int n = 0; n < Mathf.Min(entries.Count, datas.Length); n++)
			{
				entries[n].DisplayData(datas[n]);
			}
		}

		private int GetFillingAmount(UnitType type)
		{
			UnitConstant constant = Conf.Instance.GetUnitConstant(type);
			return constant.SlotFillAmount;
		}
	}
}
