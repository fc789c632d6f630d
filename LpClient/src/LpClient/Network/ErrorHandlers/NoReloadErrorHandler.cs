/*
 * Reacts to a failed request without reloading the game. For each of the three error kinds it
 * hides the loading indicator if it is shown, spawns a one-button popup with localized text from
 * GetMessage and plays the error sound, then returns the error code unchanged. GetMessage looks up
 * the reply for the handler's sub code and sub error and swaps the generic default reply for a
 * no-reload default. Subclasses override GetMessage to localize against a specific enum.
 */
using Common.Enum;
using Common.Localization;
using Common.NetworkCodes;
using LpClient.Audio;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Network.ErrorHandlers
{
    #region

    #endregion

    public abstract class NoReloadErrorHandler : ErrorHandler
    {
        #region Constructors and destructor

        protected NoReloadErrorHandler()
        {
        }

        #endregion

        #region Public and override methods

        #region ErrorHandler

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // Checking IsShowingLoading first avoids toggling loading off when it is not visible.
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }

            // The debugMessage is not shown; only localized text reaches the player.
            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(GetMessage(errorCode, subErrorCode));

            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Error);
            return errorCode;
        }

        protected override ErrorCode HandleInternalServerError(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }
            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(GetMessage(errorCode, subErrorCode));
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Error);
            return errorCode;
        }

        protected override ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }
            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(GetMessage(errorCode, subErrorCode));
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Error);
            return errorCode;
        }

        #endregion

        #endregion

        #region Non-Public methods

        protected virtual PopupContentLocalizationData GetMessage(ErrorCode errorCode, int subErrorCode)
        {
            PopupContentLocalizationData content = LocalizationManager.Instance.Server.GetReplyData(MessageSubCode, subErrorCode, null);
            // When the lookup returns the generic default object itself, the text is replaced by
            // the no-reload default. ReferenceEquals compares identity, so an equal but separate
            // object would not match.
            if (ReferenceEquals(content, LocalizationManager.Instance.Server.DefaultResponse.PopupContent))
            {
                content = LocalizationManager.Instance.Server.DefaultNoReloadResponse.PopupContent;
            }
            return content;
        }

        #endregion
    }
}
