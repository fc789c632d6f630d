/*
 * Handles StartEditMode errors with NoReloadErrorHandler behaviour. The popup text is looked up in
 * the server localization by sub error code, read as RequestErrorCodes.SubErrorCode, and the main
 * error code is ignored.
 */
using Common.Localization;
using Common.NetworkCodes;
using LpClient.Localization;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class StartEditModeErrorHandler : NoReloadErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.StartEditMode; }
        }

        protected override PopupContentLocalizationData GetMessage(ErrorCode errorCode, int subErrorCode)
        {
            return LocalizationManager.Instance.Server.GetReplyData(this.MessageSubCode, subErrorCode, typeof(Common.NetworkCodes.RequestErrorCodes.SubErrorCode));
        }
    }
}
