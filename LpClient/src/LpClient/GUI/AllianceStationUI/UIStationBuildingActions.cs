/*
 * Shows the info, start-heal and heal buttons beside the selected station building and keeps them
 * following it. Visibility is gated twice: ApplyPermissions records a per-button permission from a
 * CapabilityCollection, and DisplayActions, run every frame from Update, decides each button from
 * the building's heal data. Heal requests go through a pending cycle. The short-circuit methods
 * add the selected building to a pending list so the buttons react at once. The finalize methods
 * write the heal data locally and drop the pending entry, and the reverse methods only drop it.
 * SetStatePermission combines permission, pending lists, drone counts and alliance credit into
 * each button's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using CommonData.EntityCommons;
using LpClient.AllianceStation.Access;
using LpClient.BuildingSystem.Building;
using LpClient.Drone;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.NewInputSystem;
using LpClient.Network;
using LpClient.Tutorial;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.GUI.AllianceStationUI
{
	public class UIStationBuildingActions : MonoBehaviour
	{
		/// <summary>
		/// Looked up on every access, so it is null whenever no handler instance exists; that is
		/// why the display paths check it.
		/// </summary>
		private NewInputSystem.BuildingManagementHandler _handler { get { return NewInputSystem.BuildingManagementHandler.Instance; } }

		public TransformFollowing Follower;
		public BuildingFollowingOffseter Offseter;

		[Header("Buttons")]
		public Transform InfoButton;
		public Transform HealStartButton;
		public Transform HealButton;

		private CapabilityCollection _capability;

		/// <summary>
		/// Only transforms present as keys can ever be shown by SetStatePermission; any other
		/// transform passed in is ignored.
		/// </summary>
		private readonly Dictionary<Transform ,bool> _displayPermission = new Dictionary<Transform, bool>();
		/// <summary>
		/// Buildings with a start-heal request that is neither finalized nor reversed yet; the
		/// start-heal button stays hidden for them.
		/// </summary>
		private readonly List<BuildingCommon> _pendingStartHealBuildings = new List<BuildingCommon>();
		private readonly List<BuildingCommon> _pendingHealBuildings = new List<BuildingCommon>();


		/// <summary>
		/// Registers all three buttons as not permitted until ApplyPermissions sets real values.
		/// </summary>
		private void Awake()
		{
			AddToDisplayerPermission(InfoButton);
			AddToDisplayerPermission(HealStartButton);
			AddToDisplayerPermission(HealButton);
		}

		/// <summary>
		/// Adding a button that already exists resets it to false, so calling this again clears an
		/// earlier permission.
		/// </summary>
		private void AddToDisplayerPermission(Transform button)
		{
			if (!_displayPermission.ContainsKey(button))
			{
				_displayPermission.Add(button, false);
			}
			else
			{
				_displayPermission[button] = false;
			}
		}

		/// <summary>
		/// Runs every frame so the buttons track selection changes and heal-data changes.
		/// </summary>
		private void Update()
		{		
			DisplayActions();
		}

		public void ShowNotStartHealable()
		{
			CapabilityStatus status = _capability.GetCapability(Permission.StartHeal);

			// The capability can be Ok while credit is below StartHealCost. Treating that case as
			// missing credit keeps the toast consistent with the interactable check in
			// SetStatePermission.
			if (status == CapabilityStatus.Ok && ClientCache.AllianceCache.OwnAllianceData.Alliance.AllianceCredit < Conf.Instance.AllianceRaidConstant.StartHealCost)
			{
				status = CapabilityStatus.NotEnoughAllianceCredit;
			}

			switch (status)
			{
				case CapabilityStatus.BankInactive:
					Toast.Toaster.Instance.CreateNotificationToast(Common.Enum.ToastType.CannotStartHealAllianceBankDeactivated);
					break;
				case CapabilityStatus.BankBroken:
					Toast.Toaster.Instance.CreateNotificationToast(Common.Enum.ToastType.CannotStartHealAllianceBankBroken);
					break;
				case CapabilityStatus.NotEnoughAllianceCredit:
					Toast.Toaster.Instance.CreateNotificationToast(Common.Enum.ToastType.CannotStartHealInsufficientAllianceCredit);
					break;
			}
		}

		public void ShortCircuitStartHeal()
		{
			if (_handler != null && _handler.CurrentSelectedBuilding != null)
			{
				// The building record is stored, not the transform; pending checks later match it
				// with List.Contains.
				_pendingStartHealBuildings.Add(_handler.CurrentSelectedBuilding.GetComponent<BuildingProperties>().BuildingCommon);
			}

			DisplayActions();
		}

		public void ReverseStartHeal(BuildingCommon buildingCommon)
		{
			_pendingStartHealBuildings.Remove(buildingCommon);
		}

		public void FinalizeStartHeal(BuildingCommon buildingCommon)
		{
			// Heal data is written to the currently selected building; the argument only decides
			// which pending entry is removed.
			BuildingProperties prop = _handler.CurrentSelectedBuilding.GetComponent<BuildingProperties>();
			// An empty drone array with a start time of now marks the building as healing locally,
			// so DisplayActions switches from the start-heal button to the heal button.
			prop.HealData = new StationBuildingHealDataCommon()
			{
				HealDrones = new HealDroneCommon[0],
				StationBuildingHeal = new StationBuildingHealCommon()
				{
					BuildingId = prop.BuildingCommon.Id,
					TimeStarted = ServerTime.UtcNow
				}
			};

			_pendingStartHealBuildings.Remove(buildingCommon);
		}

		public void ShortCircuitHeal()
		{
			if (_handler != null && _handler.CurrentSelectedBuilding != null)
			{
				_pendingHealBuildings.Add(_handler.CurrentSelectedBuilding.GetComponent<BuildingProperties>().BuildingCommon);
			}

			DisplayActions();
		}

		public void ReverseHeal(BuildingCommon buildingCommon)
		{
			_pendingHealBuildings.Remove(buildingCommon);
		}

		public void FinalizeHeal(BuildingCommon buildingCommon)
		{
			BuildingProperties prop = _handler.CurrentSelectedBuilding.GetComponent<BuildingProperties>();

			// An own-player drone entry is appended only when heal data and a drone array exist;
			// otherwise only the pending entry is removed.
			if (prop.HealData != null && prop.HealData.HealDrones != null)
			{
				List<HealDroneCommon> healDrones = new List<HealDroneCommon>(prop.HealData.HealDrones);
				healDrones.Add(new HealDroneCommon()
				{
					PlayerId = ClientCache.OwnPlayer.Id,
					SentTime = ServerTime.UtcNow
				});
				// The array is rebuilt through a list because arrays cannot grow.
				prop.HealData.HealDrones = healDrones.ToArray();
			}

			_pendingHealBuildings.Remove(buildingCommon);
		}

		public void DisplayActions()
		{
			if (_handler != null && _handler.CurrentSelectedBuilding != null)
			{
				BuildingProperties prop = _handler.CurrentSelectedBuilding.GetComponent<BuildingProperties>();

				if (prop != null)
				{	
					SetStatePermission(InfoButton, true, prop.BuildingCommon);
						
					// With heal data, start-heal is hidden and heal is shown only if a heal record
					// exists. Without heal data, start-heal is shown when the building has a
					// health state, and heal is hidden.
					if (prop.HealData != null)
					{
						if(prop.HealData.StationBuildingHeal != null)
							SetStatePermission(HealButton, true, prop.BuildingCommon);
						SetStatePermission(HealStartButton, false, prop.BuildingCommon);
					}
					else
					{
						SetStatePermission(HealStartButton, (prop.HealthState != null), prop.BuildingCommon);
						SetStatePermission(HealButton, false, prop.BuildingCommon);
					}
					
				}

				// Follower and offset are updated even when prop is null, which clears the
				// offseter's properties.
				Follower.Target = _handler.CurrentSelectedBuilding;
				Offseter.properties = prop;
				Offseter.UpdateOffset();
			}
			else
			{
				// With no selection, every child is hidden and the follower is detached.
				foreach (Transform child in transform)
				{
					SetStatePermission(child, false, null);
				}

				Follower.Target = null;
				Offseter.properties = null;
			}
		}

		public void Deactivate()
		{
			foreach (Transform child in transform)
			{
				SetStatePermission(child, false, null);
			}
		}

		public void ApplyPermissions(CapabilityCollection collection)
		{
			// Info is always permitted, and the heal buttons follow the raw permissions. The
			// collection is kept for the capability checks in ShowNotStartHealable and
			// SetStatePermission.
			_displayPermission[HealStartButton] = collection.PermissionData.GetAllowed(Permission.StartHeal);
			_displayPermission[HealButton] = collection.PermissionData.GetAllowed(Permission.ContributeHeal);
			_displayPermission[InfoButton] = true;

			_capability = collection;
		}

		private void SetStatePermission(Transform target, bool state, BuildingCommon current)
		{
			if (_displayPermission.ContainsKey(target))
			{
				// A button is shown only when the caller asks for it and its permission is set;
				// otherwise it is hidden.
				if (state && _displayPermission[target])
				{
					// Visibility of the heal button is not set here. Its HealButton component sets
					// its state from the pending flag, drone availability and sendability.
					if(target == HealButton)
					{
						bool isPendingHeal = _pendingHealBuildings.Contains(current);
						bool hasDrone = DroneController.Instance.GetCount(CommonData.TypeEnums.DroneType.Heal) > 0;
						var currentProp = BuildingManager.instance.GetBuildingWithId(current.Id).GetComponent<BuildingProperties>();
						bool hasDroneSendable = CheckHealDroneSendable(currentProp);
						HealButton healBtn = HealButton.GetComponent<HealButton>();
						healBtn.SetHealState(isPendingHeal, hasDrone, hasDroneSendable);
					}
					else if (target == HealStartButton)
					{
						// Hidden while a start-heal for this building is pending.
						target.SetState(!_pendingStartHealBuildings.Contains(current));

						// Requires capability Ok and credit of at least StartHealCost. For
						// example, with a cost of 500, credit 500 is interactable and credit 499
						// is not.
						if(target.gameObject.activeInHierarchy)
						{
							Button btnComp = target.GetComponent<Button>();
							CapabilityStatus status = _capability.GetCapability(Permission.StartHeal);
							btnComp.SetInteractable(status == CapabilityStatus.Ok && (ClientCache.AllianceCache.OwnAllianceData.Alliance.AllianceCredit >= Conf.Instance.AllianceRaidConstant.StartHealCost));
						}
					}
					else
					{
						target.SetState(true);
					}
				}
				else
				{
					target.SetState(false);
				}
			}
		}

		/// <summary>
		/// Sendable unless the building already holds MaxDronesHealingBuilding drones, the own
		/// player already sent one, or no heal drones are left. For example, with a maximum of 5
		/// and 5 drones present, it returns false.
		/// </summary>
		private bool CheckHealDroneSendable(BuildingProperties currentProp)
		{
			bool hasDroneSendable = true;

			if (currentProp.HealData.HealDrones != null)
			{
				if (currentProp.HealData.HealDrones.Length >= Conf.Instance.AllianceRaidConstant.MaxDronesHealingBuilding)
				{
					hasDroneSendable = false;
				}
				foreach (HealDroneCommon currentHealDrone in currentProp.HealData.HealDrones)
				{
					if (currentHealDrone.PlayerId == ClientCache.OwnPlayer.Id)
					{
						hasDroneSendable = false;
					}
				}
			}

			if (DroneController.Instance.GetCount(CommonData.TypeEnums.DroneType.Heal) <= 0)
			{
					hasDroneSendable = false;
			}

			return hasDroneSendable;
		}
	}
}
