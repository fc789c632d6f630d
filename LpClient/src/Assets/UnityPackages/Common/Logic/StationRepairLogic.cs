/*
 * Does the repair arithmetic for alliance stations. The per-level repair duration and hourly cost
 * come from the Conf station constants. The helpers turn a resource amount into repair seconds, or
 * the elapsed repair time into the amount still needed. CanBeRepaired decides by state alone
 * whether repair applies.
 */
using System;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Assets.UnityPackages.Common.Logic
{
    public class StationRepairLogic
    {
        public static bool CanBeRepaired(AllianceStationCommon station)
        {
            var state = (StationState) station.State;
            // Returns true only while the station is BeingRepaired or BeingUpgraded; an unknown
            // state throws.
            switch (state)
            {
                case StationState.AlienOwned:
                case StationState.AllianceOwned:
                case StationState.Defended:
                case StationState.Destroyed:
                    return false;
                case StationState.BeingRepaired:
                case StationState.BeingUpgraded:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static int ConvertToSeconds(AllianceStationType stationType, int stationLevel, int amount)
        {
            var repairCost = GetRepairCost(stationType, stationLevel);

            // A zero hourly cost returns 0 seconds instead of dividing by zero.
            if (repairCost == 0)
            {
                return 0;
            }

            // Amount divided by the hourly cost gives hours, and multiplying by 3600 gives
            // seconds. For example, 50 at 200 per hour is 0.25 h, which is 900 seconds.
            return Convert.ToInt32((float) amount/repairCost*60 * 60);
        }

        public static int MaxAmount(AllianceStationCommon station, DateTime serverTime)
        {
            var repairTimeHour = GetRepairTimeHour((AllianceStationType) (byte) station.SubType, station.Level);
            var repairCost = GetRepairCost((AllianceStationType) (byte) station.SubType, station.Level);

            var timeRepaired = GetTimeRepaired(station.RepairStartedTime, serverTime);
            // The remaining time is the configured repair duration minus the time since
            // RepairStartedTime. Once that time has passed it goes negative, and so does the
            // returned amount.
            var timeLeft = GetTimeLeft(timeRepaired, TimeSpan.FromHours(repairTimeHour));

            // Hours left times cost per hour, rounded by Convert.ToInt32. A 4 h repair at 100 per
            // hour that is 1.5 h in leaves 2.5 h, so the result is 250.
            return Convert.ToInt32(repairCost*timeLeft.TotalHours);
        }

        public static TimeSpan GetTimeLeft(TimeSpan timeRepaired, TimeSpan repairTimeHour)
        {
            return repairTimeHour - timeRepaired;
        }

        public static TimeSpan GetTimeRepaired(DateTime repairStartedTime, DateTime serverTime)
        {
            return serverTime - repairStartedTime;
        }

        public static float GetRepairTimeHour(AllianceStationType stationType, int stationLevel)
        {
            var allianceStationConstant = Conf.Instance.GetStationConstant(stationType);
            // Both lookups use the level directly as an index into the per-level arrays, so the
            // level must be within their range.
            var repairTimeHour = allianceStationConstant.RepairTimeHours[stationLevel];
            return repairTimeHour;
        }

        public static int GetRepairCost(AllianceStationType stationType, int stationLevel)
        {
            var allianceStationConstant = Conf.Instance.GetStationConstant(stationType);
            var repairCost = allianceStationConstant.RepairCostPerHour[stationLevel];
            return repairCost;
        }
    }
}
