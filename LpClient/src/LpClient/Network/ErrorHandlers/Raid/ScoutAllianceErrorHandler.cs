/*
 * Ties the scout-alliance request to ReloadViewErrorHandler: a denial shows a popup, then reloads
 * the View state.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.Raid
{
    public class ScoutAllianceErrorHandler : ReloadViewErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ScoutAlliance; }
        }
    }
}
