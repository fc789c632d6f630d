/*
 * Ties the deactivate-relic request to ReloadViewErrorHandler: a denial shows a popup, then
 * reloads the View state.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.Relic
{
    public class DeactivateRelicErrorHandler : ReloadViewErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.DeactivateRelic; }
        }
    }
}
