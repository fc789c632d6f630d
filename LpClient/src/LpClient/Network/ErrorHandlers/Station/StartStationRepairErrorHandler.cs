/*
 * Ties the start-station-repair request to GenericOwnAllianceOperationDeniedHandler, which defines
 * how its denials are handled.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.Station
{
    public class StartStationRepairErrorHandler : GenericOwnAllianceOperationDeniedHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.InitiateAllianceStationRepair; }
        }
    }
}
