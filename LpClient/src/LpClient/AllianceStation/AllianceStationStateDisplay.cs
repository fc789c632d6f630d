/*
 * Switches an alliance station's visuals to match its StationState: the normal graphic, a grey
 * tint, a broken model, or a construction graphic with a repair countdown. DisplayState is the
 * entry point. It finds the main building among BuildingManager's buildings, toggles that
 * building's graphic, icons and timer, and tells its BuildingProperties whether attack-state
 * updates are allowed. Grey tinting records each renderer's first colour, and RestoreTint puts
 * those colours back when the station turns Operational or UnderAttack. The broken model is
 * instantiated under the station's transform and kept in a field so later states can hide it.
 */
using System;
using System.Collections.Generic;
using LpClient.BuildingSystem.Building;
using LpClient.GameState;
using UnityEngine;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Network;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using static Common.Logic.MainBuildingResolver;

namespace LpClient.AllianceStation
{
	public class AllianceStationStateDisplay : MonoBehaviour
	{
		private BuildingProperties _stationProperties;
		private BuildingManager _buildingManager
		{
			get { return BuildingManager.instance; }
		}

		/// <summary>
		/// Rescans every building on each read. When several buildings count as main, the last one
		/// wins; when none does, the previously found value (or null) is returned.
		/// </summary>
		private BuildingProperties StationProperties
		{
			get
			{
				foreach (BuildingCommon buildingCommon in _buildingManager.Buildings)
				{
					if (SolveIfMain((BuildingType) buildingCommon.Type))
					{
						_stationProperties = _buildingManager.BuildingVisualMap[buildingCommon].
							GetComponent<BuildingProperties>();
					}
				}
				return _stationProperties;
			}
		}

		/// <summary>
		/// Returns the constant for the first main building found, or null when there is none.
		/// </summary>
		private BuildingConstant BuildingConstant
		{
			get
			{
				foreach (BuildingCommon buildingCommon in _buildingManager.Buildings)
				{
					BuildingType buidingType = (BuildingType) buildingCommon.Type;
					if (SolveIfMain(buidingType))
					{
						return Conf.Instance.GetBuildingConstant(buidingType);
					}
				}
				return null;
			}
		}

		private GameObject _brokenGraphic;
		/// <summary>
		/// Maps each tinted renderer to its colour from before the first grey tint, so repeated
		/// tinting cannot replace the real colour with grey.
		/// </summary>
		private readonly Dictionary<Renderer, Color> _originalColors = new Dictionary<Renderer, Color>();
		public Transform BecomingInactiveIcon;
		public GameObject BrokenPrefab;
		public TimerDisplay Timer;
		public Transform UnderAttackIcon;

		public void DisplayState(AllianceStationCommon station)
		{
			// Read before the switch because the broken-model cases scale by its SizeX.
			var constant = BuildingConstant;
			// The attack icon is cleared on every call and switched back on only for UnderAttack.
			UnderAttackIcon.SetState(false);
			var uiController = GetComponent<UIBuildingFollowing>();
			if (uiController != null)
			{
				uiController.targetBuilding = StationProperties.transform;
			}

			switch ((StationState) station.State)
			{
				case StationState.Operational:
					RestoreTint();
					ToggleAllowUpdateAttackState(true);
					StationProperties.BuildingGraphic.SetState(true);
					if (_brokenGraphic != null)
					{
						_brokenGraphic.SetState(false);
					}
					break;
				case StationState.Deactivated:
				case StationState.Inactive:
					StationProperties.BuildingGraphic.SetState(true);
					if (_brokenGraphic != null)
					{
						_brokenGraphic.SetState(false);
					}
					Renderer[] rs = StationProperties.BuildingGraphic.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in rs)
					{
						Color col = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						// Sprite renderers keep their material; other renderers get a new material
						// copied from their current one before being tinted.
						if(!(r is SpriteRenderer))
						{
							var tmpMaterial = new Material(r.material);
							r.material = tmpMaterial;
						}
						// Only the first colour seen is stored; on a second Deactivated or
						// Inactive call the renderer is already grey and must not overwrite the
						// saved colour.
						if (!_originalColors.ContainsKey(r))
						{
							_originalColors[r] = r.material.color;
						}
						r.material.color = col;
					}
					ToggleAllowUpdateAttackState(false);
					break;
				case StationState.BecomingInactive:
					StationProperties.BuildingGraphic.SetState(true);
					if (_brokenGraphic != null)
					{
						_brokenGraphic.SetState(false);
					}
					ToggleAllowUpdateAttackState(false);
					break;
				case StationState.UnderAttack:
					StationProperties.BuildingGraphic.SetState(true);
					if (_brokenGraphic != null)
					{
						_brokenGraphic.SetState(false);
					}
					UnderAttackIcon.SetState(true);
					RestoreTint();
					ToggleAllowUpdateAttackState(true);
					break;
				case StationState.BecomingBroken:
					StationProperties.BuildingGraphic.SetState(false);
					_brokenGraphic = Instantiate(BrokenPrefab, StationProperties.transform.position, Quaternion.identity);
					_brokenGraphic.transform.parent = StationProperties.transform;
					// The broken model uses SizeX on all three axes: SizeX 3 gives a scale of (3,
					// 3, 3).
					_brokenGraphic.transform.localScale = new Vector3(constant.SizeX, constant.SizeX, constant.SizeX);
					ToggleAllowUpdateAttackState(false);
					break;
				case StationState.Repairing:
					StationProperties.BuildingGraphic.SetState(false);
					_brokenGraphic = Instantiate(BrokenPrefab, StationProperties.transform.position, Quaternion.identity);
					_brokenGraphic.transform.parent = StationProperties.transform;
					_brokenGraphic.transform.localScale = new Vector3(constant.SizeX, constant.SizeX, constant.SizeX);
					StationProperties.ConstructionGraphic.SetState(true);
					AllianceStationConstant stationConstant = Conf.Instance.GetStationConstant((AllianceStationType) station.SubType);
					// Remaining time is the configured repair hours for the station's level minus
					// the time since repair began. With 4 hours configured and repair started 1.5
					// hours ago, the timer shows 2.5 hours.
					TimeSpan totalTimeSpan = ServerTime.UtcNow - station.RepairStartedTime;
					TimeSpan repairTotalTimeSpan = TimeSpan.FromHours(stationConstant.RepairTimeHours[station.Level]);
					Timer.SetTimeLeft(repairTotalTimeSpan - totalTimeSpan, null);
					Timer.gameObject.SetState(true);
					ToggleAllowUpdateAttackState(false);
					break;
			}

			// Runs after the switch; the ConstructionGraphic stays on while upgrading or
			// Repairing.
			StationProperties.ConstructionGraphic.SetState(station.IsUpgrading ||
				(StationState) station.State == StationState.Repairing);
		}

		/// <summary>
		/// Restores every recorded colour on renderers that still exist, then forgets them so the
		/// next tint records fresh originals.
		/// </summary>
		private void RestoreTint()
		{
			foreach (KeyValuePair<Renderer, Color> entry in _originalColors)
			{
				if (entry.Key != null)
				{
					entry.Key.material.color = entry.Value;
				}
			}
			_originalColors.Clear();
		}

		/// <summary>
		/// Does nothing when no main building is found.
		/// </summary>
		private void ToggleAllowUpdateAttackState(bool allow)
		{
			if (StationProperties != null)
			{
				StationProperties.AllowUpdateStationState = allow;
			}
		}
	}
}
