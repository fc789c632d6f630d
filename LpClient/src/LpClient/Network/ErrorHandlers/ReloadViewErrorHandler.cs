/*
 * Base for handlers that answer OperationDenied with a localized one-button popup and reload the
 * View state afterwards. Subclasses supply MessageSubCode and may override GetMessage to change
 * the popup text.
 */
using Common.Localization;
using Common.NetworkCodes;
using LpClient.Audio;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Network.ErrorHandlers
{
    public abstract class ReloadViewErrorHandler : DefaultErrorHandler
    {
        protected ReloadViewErrorHandler() { }

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // Any loading screen that is showing is hidden before the popup appears.
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }
            var popup = PopupSpawner.Instance.SpawnOneButtonPopup(GetMessage(errorCode, subErrorCode));
            // The View reload runs only when the accept button is clicked, not at once.
            popup.AcceptButton.onClick.Add(new EventDelegate(() => GameStateManager.Instance.ReloadState(GameState.GameState.View)));
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Error);
            // The incoming code is returned unchanged rather than mapped to another value.
            return errorCode;
        }

        /// <summary>
        /// By default the text is looked up in the server localization by this handler's
        /// MessageSubCode and the sub-code.
        /// </summary>
        protected virtual PopupContentLocalizationData GetMessage(ErrorCode errorCode, int subErrorCode)
        {
            return LocalizationManager.Instance.Server.GetReplyData(MessageSubCode, subErrorCode);
        }
    }
}
