/*
 * Chooses which status text the station info view shows, based on the station's state and on
 * whether the station belongs to the player's own alliance. The view receives localized strings.
 * For the player's own stations in maintenance states, it also receives the alliance-point cost
 * for the current hour.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Logic;
using LpClient.Localization;

namespace LpClient.AllianceStation
{
	public class StationStateInfoController
	{
		private readonly IStationStateInfoView _view;

		public StationStateInfoController(IStationStateInfoView stationStateInfoView)
		{
			_view = stationStateInfoView;
		}

		public void SetState(StationState stationState, AllianceState allianceState, AllianceStationCommon station)
		{
			// The player's own stations show the hourly cost for BecomingBroken, Deactivated and
			// Inactive; other alliances' stations show plain inactive or broken labels instead.
			if (allianceState == AllianceState.Own)
			{
				switch (stationState)
				{
					case StationState.UnderAttack:
					case StationState.BecomingInactive:
						_view.SetUnderAttack(
							LocalizationManager.Instance.UITexts.StationUnderAttack,
							LocalizationManager.Instance.UITexts.StationUnderAttackToolTip);

						break;
					case StationState.BecomingBroken:
					case StationState.Deactivated:
					case StationState.Inactive:
						// The cost is computed for this station by AlliancePointReducingLogic and
						// shown as a plain integer string.
						int currentHourCost = AlliancePointReducingLogic.GetAlliancePointsCostForCurrentHour(station);
						_view.SetUnderMaintenance(
							LocalizationManager.Instance.UITexts.StationDeactivatedCost,
							currentHourCost.ToString(),
							LocalizationManager.Instance.UITexts.StationDeactivatedCostToolTip);
						break;
					// Operational, Repairing and any other unlisted state clear the view.
					default:
						_view.SetEmpty();
						break;
				}
			}
			else
			{
				switch (stationState)
				{
					case StationState.UnderAttack:
					case StationState.BecomingInactive:
						_view.SetUnderAttack(
							LocalizationManager.Instance.UITexts.StationUnderAttack,
							LocalizationManager.Instance.UITexts.StationUnderAttackToolTip);
						break;
					case StationState.Deactivated:
					case StationState.Inactive:
						_view.SetDeactivated(
							LocalizationManager.Instance.UITexts.StationInactive,
							LocalizationManager.Instance.UITexts.StationInactiveToolTip);
						break;
					case StationState.BecomingBroken:
						_view.SetBroken(
							LocalizationManager.Instance.UITexts.StationBroken,
							LocalizationManager.Instance.UITexts.StationBrokenToolTip);
							break;
					default:
						_view.SetEmpty();
						break;
				}
			}
		}
	}
}
