/*
 * Binds the JoinAlliance sub code to the inherited NoReloadErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class JoinAllianceErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.JoinAlliance; }
        }
    }
}
