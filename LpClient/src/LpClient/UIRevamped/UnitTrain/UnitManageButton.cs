/*
 * Opens the unit training panel for a portal. The portal is either one given in advance through
 * Initialize or the building currently selected in the building manager. It spawns the panel
 * prefab and passes it the portal id, the level and the shared training and upgrade controllers.
 */
using System;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.NewInputSystem;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.UnitTrain
{
	public class UnitManageButton : MonoBehaviour
	{
		public GameObject UnitTrainDisplayerPrefab;

		private Guid _portalId;

		private int _level;

		private bool _isPreInitialized;

		public void Initialize(Guid portalId, int level)
		{
			_portalId = portalId;
			_level = level;

			_isPreInitialized = true;
		}

		public void ShowTrainUi()
		{
			WorldSpaceUI.WorldSpaceButtonPreventTapPassing worldSpaceButton = GetComponent<WorldSpaceUI.WorldSpaceButtonPreventTapPassing>();

			if (worldSpaceButton != null)
			{
				// This stops the tap from also reaching whatever lies behind this world-space
				// button before the panel opens.
				worldSpaceButton.PreventTapPassing();
			}
			
			if(_isPreInitialized)
			{
				Display(_portalId, _level);
			}
			else
			{
				// Without Initialize, the portal id and level come from the selected building's
				// BuildingCommon.
				Transform selectedBuilding = NewInputSystem.BuildingManagementHandler.Instance.CurrentSelectedBuilding;
				BuildingProperties buildingProperties = selectedBuilding.GetComponent<BuildingProperties>();

				Display(buildingProperties.BuildingCommon.Id, buildingProperties.BuildingCommon.Level);
			}
		}

		private void Display(Guid portalId, int level)
		{
			GameObject trainUi = UiSpawner.UiSpawner.Instance.SpawnUiPrefab(UnitTrainDisplayerPrefab, true);

			UnitTrainDisplayer displayer = trainUi.GetComponent<UnitTrainDisplayer>();

			displayer.DisplayData(portalId, level, UnitTrainedManager.Instance, Singleton<UnitUpgradeController>.Instance);
		}
	}
}
