/*
 * Shows a warp gate's charge progress. WarpGateInfoDisplayer sets InfoDisplayer in its own Awake
 * and then calls DisplayCharge, which reads the charge data from it. While the gate is charging,
 * UpdateWarpGateChargeCommon repeats every _updateInverval seconds to move the countdown bar and
 * timer. When the charge is interrupted, it runs once to show the frozen progress. Once elapsed
 * charge reaches the configured full time, control passes to the charged view.
 */
using CommonData.EntityCommons;
using Common.Constants;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility;
using System;
using UnityEngine;

namespace LpClient.UIRevamped.WarpGate
{
	public class WarpGateChargingViewDisplayer : MonoBehaviour
	{
		[SerializeField]
		private float _updateInverval = 1f;

		public UILabel ChargeStatusHeader;

		public UILabel ChargeStatusInfo;

		public UILabel ChargeTimeLeftLabel;

		public UILabel CountDownTimer;

		public UI2DSprite CountDownBar;

		/// <summary>
		/// Full width of the bar's parent widget, read on the first update and cached for later
		/// ones.
		/// </summary>
		private int? _fullChargeBarWidth;

		private WarpGateChargeCommon _warpGateChargeCommon;

		public WarpGateInfoDisplayer InfoDisplayer
		{
			get;
			set;
		}

		public void DisplayCharge()
		{
			this._warpGateChargeCommon = this.InfoDisplayer.WarpGateChargeCommon;
			// The interrupted path sets only the header and info texts, so ChargeTimeLeftLabel
			// keeps whatever it last showed.
			if (this._warpGateChargeCommon.IsCharging)
			{
				base.InvokeRepeating("UpdateWarpGateChargeCommon", 0f, this._updateInverval);
				this.ChargeStatusHeader.text = LocalizationManager.Instance.UITexts.WarpGateChargingHeader;
				this.ChargeStatusInfo.text = LocalizationManager.Instance.UITexts.WarpGateChargingContent;
				this.ChargeTimeLeftLabel.text = LocalizationManager.Instance.UITexts.WarpGateChargingTimeLeft;
				return;
			}
			this.ChargeStatusHeader.text = LocalizationManager.Instance.UITexts.WarpGateChargeInteruptedHeader;
			this.ChargeStatusInfo.text = LocalizationManager.Instance.UITexts.WarpGateChargeInteruptedContent;
			this.UpdateWarpGateChargeCommon();
		}

		private void OnDisable()
		{
			base.CancelInvoke();
		}

		private void UpdateWarpGateChargeCommon()
		{
			TimeSpan chargedTime = TimeSpan.FromSeconds((double)this._warpGateChargeCommon.SecondsCharged);
			TimeSpan fullChargeTime = TimeSpan.FromSeconds((double)Conf.Instance.AllianceRaidConstant.WarpGateChargeTimeSeconds);
			// While charging, elapsed is the stored SecondsCharged plus the server time since
			// ChargeStarted. When not charging, it is SecondsCharged alone.
			TimeSpan elapsed = (!this._warpGateChargeCommon.IsCharging) ? chargedTime : (ServerTime.UtcNow - this._warpGateChargeCommon.ChargeStarted + chargedTime);
			TimeSpan remaining = fullChargeTime - elapsed;
			// TurnOnChargedView deactivates this object, so OnDisable cancels the repeating
			// update.
			if (elapsed >= fullChargeTime)
			{
				this.InfoDisplayer.TurnOnChargedView();
				return;
			}
			if (!this._fullChargeBarWidth.HasValue)
			{
				this._fullChargeBarWidth = new int?(this.CountDownBar.transform.GetComponentInParent<UIWidget>().width);
			}
			// The bar grows with elapsed time, computed as full width minus the remaining share of
			// it. For example, a 200 px bar with a 3,600 s full charge and 900 s remaining gives
			// 200 - 900 * 200 / 3600 = 150 px. The int cast truncates any fraction.
			double width = (double)this._fullChargeBarWidth.Value - remaining.TotalSeconds * (double)this._fullChargeBarWidth.Value / fullChargeTime.TotalSeconds;
			this.CountDownBar.width = (int)width;
			this.CountDownTimer.text = TimeFormatter.ConvertTimeSpan(remaining);
		}
	}
}
