/*
 * Drives the start-raid button from a CapabilityCollection. UpdateRaidButtonUI stores the
 * start-raid capability, shows the configured raid cost, and switches between the cost display and
 * a recharge countdown. When the countdown ends, it hides itself, asks the collection to recheck
 * attackability and runs the update again with the same collection. ShowDisabledReason reads the
 * status stored by the latest update, so it reflects only what that update saw.
 */
using System;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Alliance;
using LpClient.AllianceStation.Access;
using LpClient.GameEvents;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Network;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using Common.Enum;

namespace LpClient.GUI.AllianceStationUI
{
	public class StartRaidButton : MonoBehaviour
	{

		[Header("Start Raid")]
		public UIButton Button;
		public UILabel StartRaidCostLabel;
		public UILabel ButtonLabel;
		public Transform RaidCost;

		[Header("disabled")]
		public TimerDisplay TimeTillCharged;

		CapabilityStatus _capability;
		
		public void UpdateRaidButtonUI(CapabilityCollection collection)
		{
			// This status is what ShowDisabledReason later maps to a toast, and it does not change
			// until the next update call.
			_capability = collection.GetCapability(Permission.StartRaid);

			var cost = Conf.Instance.AllianceRaidConstant.RaidCost;
			StartRaidCostLabel.text = cost.ToString("0");
			// A countdown is started only for positive charge time. Its callback re-runs this
			// method, so the button keeps refreshing after each recharge.
			if (collection.TimeTillCharged > 0)
			{
				TimeTillCharged.SetTimeLeft(TimeSpan.FromSeconds(collection.TimeTillCharged), () =>
				{
					TimeTillCharged.SetState(false);
					collection.ReCheckAttackableStatus();
					UpdateRaidButtonUI(collection);

				});

			}
			// Countdown and cost are mutually exclusive. WarpGateNotCharged shows the timer and
			// hides the cost, and every other status does the reverse.
			TimeTillCharged.SetState(_capability == CapabilityStatus.WarpGateNotCharged);
			RaidCost.SetState(_capability != CapabilityStatus.WarpGateNotCharged);
			// Clickability needs status Ok, while visibility on the next line needs only the
			// permission and no own raid running. So the button can be visible but disabled, and
			// ShowDisabledReason explains why.
			Button.SetIsEnabled(_capability == CapabilityStatus.Ok);
			Button.SetState(collection.PermissionData.GetAllowed(Permission.StartRaid) && !collection.HasOwnRaidGoingOn);


			ButtonLabel.text = LocalizationManager.Instance.UITexts.StationStartRaid;
		}

		public void ShowDisabledReason()
		{
			// Statuses not listed below, Ok included, produce no toast.
			switch (_capability)
			{
				case CapabilityStatus.NoWarpGate:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidNoWarpGate);
					break;
				case CapabilityStatus.AnotherRaidOnGoing:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidAnotherRaidOnGoing);
					break;
				case CapabilityStatus.BankInactive:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidBankInactive);
					break;
				case CapabilityStatus.BankBroken:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidBankBroken);
					break;
				case CapabilityStatus.WarpGateInactive:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidWarpGateInactive);
					break;
				case CapabilityStatus.WarpGateBroken:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidWarpGateBroken);
					break;
				case CapabilityStatus.WarpGateNotCharged:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidWarpGateNotCharged);
					break;
				case CapabilityStatus.NotEnoughAllianceCredit:
					Toaster.Instance.CreateNotificationToast(ToastType.CannotStartRaidNotEnoughAllianceCredit);
					break;
			}
		}
	}
}
