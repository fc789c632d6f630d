/*
 * Ties the sell-relic request to GenericOwnAllianceOperationDeniedHandler, which defines how its
 * denials are handled.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.Relic
{
    public class SellRelicErrorHandler : GenericOwnAllianceOperationDeniedHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.SellRelic; }
        }
    }
}
