/*
 * Offers to finish all training at the selected portal for gems, from outside the training panel.
 * It resolves the portal from the currently selected building and, if that portal is training,
 * prices its units at one captured server time. It then shows a gem confirmation popup whose
 * callback fires a speedup event, and that event's callback completes the units in the shared
 * training manager. The steps match UnitTrainDisplayer.SpeedupTrainings.
 */
using System;
using System.Collections.Generic;
using Common.Enum;
using Common.Localization;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.UnitEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.NewInputSystem;
using UnityEngine;

namespace LpClient.UIRevamped.UnitTrain
{
	public class UnitTrainSpeedupButton : MonoBehaviour
	{
		public void ShowSpeedupConfirm()
		{
			Transform selectedBuilding = BuildingManagementHandler.Instance.CurrentSelectedBuilding;
			BuildingProperties buildingProperties = selectedBuilding.GetComponent<BuildingProperties>();
			Guid portalId = buildingProperties.BuildingCommon.Id;
			UnitTrainedManager trainingController = UnitTrainedManager.Instance;

			if(trainingController.IsTraining(portalId))
			{
				DateTime instantCompleteTime = ServerTime.UtcNow;
				UnitCommon[] trainingUnits = trainingController.GetTrainingUnits(portalId).ToArray();

				int cost = UnitTrainingCalculator.GetGemCostForSpeedUp(trainingUnits, instantCompleteTime);

				List<UnitCreationCommon> unitCreationCommons = new List<UnitCreationCommon>();

				foreach(UnitCommon unit in trainingUnits)
				{
					// Only units still marked IsBuilding are listed with their individual
					// instant-complete cost, while the total cost is computed over all training
					// units.
					if(unit.IsBuilding)
					{
						int unitCost = UnitTrainingCalculator.GetInstantCompleteCost(unit, instantCompleteTime);
						unitCreationCommons.Add(new UnitCreationCommon(unit, unitCost));
					}
				}

				PopupContentLocalizationData speedupDataCost = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.SpeedupTrainUnit);

				ShowSpendGemPopupEvent gemPopupEvent = new ShowSpendGemPopupEvent(speedupDataCost.Content, cost, () =>
				{
					Events.Fire(new UnitSpeedUpEvent(portalId, instantCompleteTime, unitCreationCommons.ToArray(), cost, success =>
					{
						trainingController.SpeedupTrainingUnits(portalId);
					}));
				});

				Events.Fire(gemPopupEvent);
			}
		}
	}
}
