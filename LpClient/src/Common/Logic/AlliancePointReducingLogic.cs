/*
 * Computes how many alliance points a deactivated or inactive station costs for the current hour,
 * using a per-hour table from the alliance configuration.
 */
using System;
using CommonData.EntityCommons;
using SubServerCommon.Utilities;
using TimeProvider = SubServerCommon.Utilities.TimeProvider;
using CommonData.TypeEnums;

namespace Common.Logic
{
	public class AlliancePointReducingLogic
	{
		public static int GetAlliancePointsCostForCurrentHour(AllianceStationCommon station)
		{
			var constant = Constants.Conf.Instance.AllianceConstant;
			var moneyMap = constant.AlliancePointsLostPerHour;

			if ((station.State == (byte)AllianceStationState.Deactivated || station.State == (byte)AllianceStationState.Inactive)
				&& station.DeactivationTime != DateTime.MinValue)
			{
				// Whole hours since deactivation index the table; the cast truncates, so 2.7 hours
				// uses entry 2. Once the elapsed hours run past the table's end, the last entry is
				// charged every hour.
				var hoursOfCurrentState = (int)(TimeProvider.Current.UtcNow - station.DeactivationTime).TotalHours;
				if (moneyMap.Length > hoursOfCurrentState)
				{
						return moneyMap[hoursOfCurrentState];
				}
				else
				{
					//When more hours passed than the list covers
					return moneyMap[moneyMap.Length - 1];	//Use always the last item
				}
				
			}

			// Active stations, and stations whose deactivation time was never set, cost nothing.
			return 0;
		}
	}
}
