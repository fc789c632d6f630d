/*
 * Each frame, shows the action buttons that fit the building currently selected in the
 * BuildingManagementHandler found at Awake, and keeps the container attached to that building.
 * DisplayActions reads the building's level and type from BuildingManager and Conf, plus its
 * construction, training and research progress components. It sets each button's state from them,
 * then points the follower and offseter at the building. With no handler or no selection, it
 * detaches them and turns every child off.
 */
using System;
using CommonData.TypeEnums;
using Common.Constants;
using UnityEngine;
using LpClient.BuildingSystem.Building;
using CommonData.EntityCommons;
using LpClient.NewInputSystem;
using LpClient.Utility;
using LpClient.WorldSpaceUI;

namespace LpClient.BuildingSystem.UI.BuildingAction
{
	public class BuildingActionsContainer : MonoBehaviour
	{
		private BuildingManagementHandler _handler;

		public TransformFollowing follower;
		public BuildingFollowingOffseter offseter;

		[Header("Buttons")]
		public Transform InfoButton;
		public Transform SpeedUpButton;

		public Transform BarrackManageButton;
		public Transform ResearchLabButton;

		public Transform UnitTrainSpeedupButton;
		public Transform ResearchSpeedupButton;

		public Transform UpgradeButton;

		private void Awake()
		{
			// Looked up once, so a handler created later is not picked up and the container keeps
			// taking the hidden branch.
			_handler = FindObjectOfType(typeof(BuildingManagementHandler)) as BuildingManagementHandler;
		}	

		private void Update()
		{
			DisplayActions();
		}
	
		public void DisplayActions()
		{
			if (_handler != null && _handler.CurrentSelectedBuilding != null)
			{
				var properties = _handler.CurrentSelectedBuilding.GetComponent<BuildingProperties>();
				// A selection without BuildingProperties falls through both branches, leaving the
				// buttons and follower as the previous frame set them.
				if (properties != null)
				{
					BuildingCommon common  = BuildingManager.instance.GetBuildingCommonFromVisual(properties.transform);
					var constant = Conf.Instance.GetBuildingConstant((BuildingType)(common.Type));
					var buildingConstruction = properties.GetComponent<BuildingConstruction>();
					var researchProgress = properties.GetComponent<ResearchLabProgress> ();
					var trainingProgress = properties.GetComponent<UnitTrainProgress> ();

					bool isMaxLevel = false;

					// For example, level 5 with a max upgrade level of 5 counts as max, so no
					// upgrade button is shown.
					isMaxLevel = common.Level >= constant.GetMaxUpgradeLevel();


					//set info button to active
					InfoButton.SetState(true);

					//set Speedup
					SpeedUpButton.SetState(buildingConstruction.IsConstructing);

					// Barracks and research labs each show their own manage and speedup buttons,
					// and they also block upgrading while training or researching. Every type
					// needs no construction and a level below max to offer upgrade.
					switch ((BuildingType)(common.Type))
					{	
						case BuildingType.Barracks:
							BarrackManageButton.SetState(!buildingConstruction.IsConstructing); 
							ResearchLabButton.SetState(false);
							UnitTrainSpeedupButton.SetState(trainingProgress.IsTraining);
							ResearchSpeedupButton.SetState(false);
							UpgradeButton.SetState(!trainingProgress.IsTraining && !buildingConstruction.IsConstructing && !isMaxLevel); 
							break;
						case BuildingType.ResearchLab:
							BarrackManageButton.SetState(false); 
							ResearchLabButton.SetState(!buildingConstruction.IsConstructing); 
							UnitTrainSpeedupButton.SetState(false);
							ResearchSpeedupButton.SetState(researchProgress.IsUpgrading);
							UpgradeButton.SetState(!researchProgress.IsUpgrading && !buildingConstruction.IsConstructing && !isMaxLevel); 
							break;
						default:
							BarrackManageButton.SetState(false); 
							ResearchLabButton.SetState(false); 
							UnitTrainSpeedupButton.SetState(false);
							ResearchSpeedupButton.SetState(false);
							UpgradeButton.SetState(!buildingConstruction.IsConstructing  && !isMaxLevel); 
							break;
					}

					follower.Target = _handler.CurrentSelectedBuilding;
					offseter.properties = properties;
					offseter.UpdateOffset ();
				}
			}
			else
			{
				follower.Target = null;
				offseter.properties = null;
				GameObjectUtils.SetStateAllChild(transform, false);
			}
		}
			

	}
}
