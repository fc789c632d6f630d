/*
 * Ties the create-alliance-station request to GenericOwnAllianceOperationDeniedHandler, which
 * defines how its denials are handled.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.Station
{
    public class CreateAllianceStationErrorHandler : GenericOwnAllianceOperationDeniedHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.CreateAllianceStation; }
        }
    }
}
