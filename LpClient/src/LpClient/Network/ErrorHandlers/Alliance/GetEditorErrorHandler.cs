/*
 * Binds the GetEditor sub code to the inherited NoReloadErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class GetEditorErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetEditor; }
        }
    }
}
