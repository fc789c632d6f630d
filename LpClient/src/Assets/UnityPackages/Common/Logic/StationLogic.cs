/*
 * Classifies an alliance station by its State value, cast to StationState, using two switches. One
 * decides whether the station counts as under attack and the other whether it can be used. A State
 * value outside the listed cases throws ArgumentOutOfRangeException in both.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using System;

namespace Assets.UnityPackages.Common.Logic
{
    public class StationLogic
    {
        public static bool IsUnderAttack(AllianceStationCommon station)
        {
            var state = (StationState) station.State;
            // Only AllianceOwned and Defended count as under attack. Alien-owned, repairing,
            // upgrading and destroyed stations return false.
            switch (state)
            {
                case StationState.AlienOwned:
                case StationState.BeingRepaired:
                case StationState.BeingUpgraded:
                case StationState.Destroyed:
                    return false;
                case StationState.AllianceOwned:
                case StationState.Defended:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static bool CanBeUsed(AllianceStationCommon station)
        {
            var state = (StationState)station.State;
            // The usable states are the same as in IsUnderAttack plus AlienOwned. Any repair,
            // upgrade or destroyed state makes the station unusable.
            switch (state)
            {
                case StationState.AlienOwned:
                case StationState.AllianceOwned:
                case StationState.Defended:
                    return true;
                case StationState.BeingRepaired:
                case StationState.BeingUpgraded:
                case StationState.Destroyed:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
