/*
 * Ties the station-building heal contribution request to NoReloadErrorHandler, which defines all
 * of its error handling.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.StationBuilding
{
    public class ContributeToStationBuildingHealErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ContributeToStationBuildingHeal; }
        }
    }
}
