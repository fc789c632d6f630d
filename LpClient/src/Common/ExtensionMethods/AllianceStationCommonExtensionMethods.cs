/*
 * Extension methods that apply resource contributions to an alliance station's upgrade and check
 * whether its state allows upgrading. Contributions accumulate on the station until they meet the
 * configured cost for its current level. At that point the level rises by one and the totals are
 * cleared.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;

namespace Common.ExtensionMethods
{
    /// <summary>
    /// Extension methods for alliance station common entities.
    /// </summary>
    public static class AllianceStationCommonExtensionMethods
    {
        public static AllianceStationCommon ContributeResourcesToUpgrade(this AllianceStationCommon a,
            ResourceGroupCommon resources)
        {
            // Credit is rejected before any field changes, so a call that throws leaves the
            // station untouched.
            if(resources.Credit > 0)
                throw new System.Exception("Contributing credit to station not supported");

            a.PlasticContributed += resources.Plastic;
            a.AlloyContributed += resources.Alloy;
            a.ExoContributed += resources.Exo;

            AllianceStationConstant sc =  Conf.Instance.GetStationConstant((AllianceStationType)a.SubType);
            // The cost is looked up by the current level, so UpgradeCost needs an entry for each
            // level a station can be upgraded from.
            ResourceGroupConstant cost = sc.UpgradeCost[a.Level];

            // Credit in the cost is not compared. Example: the cost is Plastic 100, Alloy 50, Exo
            // 0. After calls adding 60 Plastic, then 40 Plastic and 50 Alloy, the second call
            // meets all three and raises the level. Any surplus is dropped by the reset.
            if (a.PlasticContributed >= cost.Plastic && a.AlloyContributed >= cost.Alloy && a.ExoContributed >= cost.Exo)
            {
                a.IsUpgrading = false;
                a.Level = a.Level + 1;
                ResetContributions(a);
            }

            // Returns the same instance it changed.
            return a;
        }

        private static void ResetContributions(AllianceStationCommon a)
        {
            a.PlasticContributed = 0;
            a.AlloyContributed = 0;
            a.ExoContributed = 0;
        }

        /// <summary>
        /// Returns whether this station is ready to be upgraded
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public static bool IsStateValidForUpgrade(this AllianceStationCommon station)
        {
            // Only Off, Idle, Tax and Transferring allow an upgrade; every other state returns
            // false.
            StationState station_state = (StationState) station.State;

            bool is_state_valid_for_upgrade = station_state == StationState.Off ||
                                              station_state == StationState.Idle ||
                                              station_state == StationState.Tax ||
                                              station_state == StationState.Transferring;

            return is_state_valid_for_upgrade;
        }
    }
}
