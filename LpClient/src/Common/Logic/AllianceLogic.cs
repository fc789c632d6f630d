/*
 * Allows an alliance only once the radar building's level reaches the configured minimum.
 */
using CommonData.SharedDataInterfaces;
using Common.Constants;

namespace Common.Logic {
    public class AllianceLogic {

        public static bool PlayerCanHaveAlliance(IBuildingData radar) {
            return radar.Level >= Conf.Instance.AllianceConstant.MinRadarLevelToJoinAlliance;
        }
    }
}
