/*
 * Base for handlers that answer operation-denied, internal-server-error and operation-invalid
 * replies with one fixed localized try-again popup, not a message chosen by sub-code. All three
 * overrides then report ErrorCode.Ok, so the failure counts as handled once the popup is shown.
 */
using Common.NetworkCodes;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Network.ErrorHandlers
{
    public abstract class TryAgainLaterErrorHandler : ErrorHandler
    {
        protected TryAgainLaterErrorHandler() { }

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // The text comes from the server localization's default try-again response, so
            // subErrorCode and debugMessage play no part.
            var responseContent = LocalizationManager.Instance.Server.TryAgainDefaultResponse.PopupContent;
            PopupSpawner.Instance.SpawnOneButtonPopup(responseContent.Title, responseContent.Content, responseContent.Button1Text);
            // Ok is returned for every sub-code, and the popup's button has no action attached, so
            // nothing reloads.
            return ErrorCode.Ok;
        }

        protected override ErrorCode HandleInternalServerError(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            var responseContent = LocalizationManager.Instance.Server.TryAgainDefaultResponse.PopupContent;
            PopupSpawner.Instance.SpawnOneButtonPopup(responseContent.Title, responseContent.Content, responseContent.Button1Text);
            return ErrorCode.Ok;
        }

        protected override ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            var responseContent = LocalizationManager.Instance.Server.TryAgainDefaultResponse.PopupContent;
            PopupSpawner.Instance.SpawnOneButtonPopup(responseContent.Title, responseContent.Content, responseContent.Button1Text);
            return ErrorCode.Ok;
        }
    }
}
