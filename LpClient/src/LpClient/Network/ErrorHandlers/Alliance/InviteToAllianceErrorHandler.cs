/*
 * Binds the InviteToAlliance sub code to the inherited NoReloadErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class InviteToAllianceErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.InviteToAlliance; }
        }
    }
}
