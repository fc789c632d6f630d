/*
 * Binds the CreateAlliance sub code to the inherited NoReloadErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class CreateAllianceErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.CreateAlliance; }
        }
    }
}
