/*
 * Binds the KickFromAlliance sub code to the inherited GenericOwnAllianceOperationDeniedHandler
 * behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class KickFromAllianceErrorHandler : GenericOwnAllianceOperationDeniedHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.KickFromAlliance; }
        }
    }
}
