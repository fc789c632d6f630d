/*
 * Binds the GetAlliance sub code to the inherited IgnoreErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class GetAllianceErrorHandler : IgnoreErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetAlliance; }
        }
    }
}
