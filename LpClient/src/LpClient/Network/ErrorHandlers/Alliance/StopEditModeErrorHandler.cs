/*
 * Binds the StopEditMode sub code to the inherited IgnoreErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class StopEditModeErrorHandler : IgnoreErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.StopEditMode; }
        }
    }
}
