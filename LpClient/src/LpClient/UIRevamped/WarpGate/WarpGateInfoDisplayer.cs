/*
 * Panel for a selected warp gate. Display sets the localized labels, then fires
 * GetWarpGateChargeEvent for the station id of the selected object. Its callback stores the
 * returned charge data and switches to the charging view or the charged view. The charging view
 * reads WarpGateChargeCommon back through the InfoDisplayer link set in Awake, and calls
 * TurnOnChargedView when the charge completes. OnDisable clears the data and hides both views.
 */
using CommonData.EntityCommons;
using Common.Constants;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.Localization;
using System;
using UnityEngine;

namespace LpClient.UIRevamped.WarpGate
{
	public class WarpGateInfoDisplayer : DisplayerCallee
	{
		public WarpGateChargedViewDisplayer WarpGateChargedViewDisplayer;

		public WarpGateChargingViewDisplayer WarpGateChargingViewDisplayer;

		[HeaderAttribute("Labels")]
		public UILabel Header;

		public UILabel WarpGateChargedHeader;

		public UILabel WarpGateChargedContent;

		[NonSerialized]
		public WarpGateChargeCommon WarpGateChargeCommon;

		private GalaxyObject _selectedObject;

		private void Awake()
		{
			// Must run before DisplayCharge is ever called, since the charging view reads its
			// charge data through this link.
			this.WarpGateChargingViewDisplayer.InfoDisplayer = this;
		}

		public void Display(GalaxyObject selectedObject)
		{
			this._selectedObject = selectedObject;
			this.Header.text = LocalizationManager.Instance.UITexts.WarpGateInfoHeader;
			this.WarpGateChargedHeader.text = LocalizationManager.Instance.UITexts.WarpGateChargedHeader;
			this.WarpGateChargedContent.text = LocalizationManager.Instance.UITexts.WarpGateChargedContent;
			Guid stationId = this._selectedObject.Data.StationCommon.Id;
			Events.Fire(new GetWarpGateChargeEvent
			{
				TargetStationId = stationId,
				CallBack = delegate(bool success, WarpGateChargeCommon chargeCommon)
				{
					// When the request fails, this call turns on neither view.
					if (success)
					{
						this.WarpGateChargeCommon = chargeCommon;
						// The charging view is used both while charging and when charging stopped
						// short of the configured full time, where it shows the interrupted texts.
						// Only a stopped gate with at least the full seconds shows the charged
						// view. For example, with a 3,600 s full time, a gate stopped at 1,200 s
						// shows the charging view.
						if (this.WarpGateChargeCommon.IsCharging)
						{
							this.TurnOnChargingView();
						}
						else if (chargeCommon.SecondsCharged < Conf.Instance.AllianceRaidConstant.WarpGateChargeTimeSeconds)
						{
							this.TurnOnChargingView();
						}
						else
						{
							this.TurnOnChargedView();
						}
					}
					return;
				}
			});
		}

		private void OnDisable()
		{
			// Dropping the data means a later Display starts from a fresh charge request.
			this.WarpGateChargeCommon = null;
			this.WarpGateChargedViewDisplayer.gameObject.SetActive(false);
			this.WarpGateChargingViewDisplayer.gameObject.SetActive(false);
		}

		public void TurnOnChargingView()
		{
			this.WarpGateChargedViewDisplayer.gameObject.SetActive(false);
			this.WarpGateChargingViewDisplayer.gameObject.SetActive(true);
			this.WarpGateChargingViewDisplayer.DisplayCharge();
		}

		public void TurnOnChargedView()
		{
			this.WarpGateChargingViewDisplayer.gameObject.SetActive(false);
			this.WarpGateChargedViewDisplayer.gameObject.SetActive(true);
		}
	}
}
