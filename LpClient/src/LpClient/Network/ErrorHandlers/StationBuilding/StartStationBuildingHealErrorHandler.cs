/*
 * Ties the start-station-building-heal request to NoReloadErrorHandler, which defines all of its
 * error handling.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.StationBuilding
{
    public class StartStationBuildingHealErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.StartStationBuildingHeal; }
        }
    }
}
