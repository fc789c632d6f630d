/*
 * Binds the MoveInAlliance sub code to the inherited GenericOwnAllianceOperationDeniedHandler
 * behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class MoveInAllianceErrorHandler : GenericOwnAllianceOperationDeniedHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.MoveInAlliance; }
        }
    }
}
