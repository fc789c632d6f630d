/*
 * Singleton that creates popups through UiSpawner and keeps track of the ones on screen. One- and
 * two-button popups share a slot, so each new one destroys the previous one. The connection-retry
 * popup has its own slot and can stay alongside. Overloads turn a PopupType, a server reply code
 * or localization data into title, message and button texts. OnMessageReceived maps server error
 * codes to popups whose accept button reloads the game.
 */
using Common.Constants;
using Common.Enum;
using Common.Localization;
using Common.NetworkCodes;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.Localization;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient.Audio;


namespace LpClient.UIRevamped
{
    public class PopupSpawner : SingletonMonoBehaviourSimple<PopupSpawner>
    {
        #region Inspector

        public GameObject GenericPopupOneButton;
        public GameObject GenericPopupTwoButton;
        public GameObject ConnectionRetryPopup;

        #endregion

        #region Private Fields

        /// <summary>
        /// Tracked apart from the generic popup, so spawning a generic popup never removes a
        /// pending retry popup.
        /// </summary>
        private GameObject _currentActiveConnectionRetryPopup;

        private GameObject _currentActiveGenericPopup;

        #endregion

        #region Public API

        /// <summary>
        /// Destroys the current generic popup first, then spawns and fills a new one and returns it
        /// so callers can add handlers.
        /// </summary>
        public GenericPopupOneButton SpawnOneButtonPopup(string title, string message, string acceptButtonText)
        {
            DestroyCurrentActiveGenericPopup();

            _currentActiveGenericPopup = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.SpawnUiPrefab(GenericPopupOneButton, true);

            var popup = _currentActiveGenericPopup.GetComponent<GenericPopupOneButton>();

            popup.InitPopup(title, message, acceptButtonText);

            return popup;
        }

        public GenericPopupOneButton SpawnOneButtonPopup(PopupType type)
        {
            var localization = LocalizationManager.Instance.GetPopupLocalizationData(type);

            // The error sound plays only for popup types that ErrorPopups marks as errors.
            if (ErrorPopups.IsError(type))
            {
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Error);
            }
            
            return SpawnOneButtonPopup(localization.Title, localization.Content, localization.Button1Text);
        }

        public GenericPopupOneButton SpawnOneButtonPopup(MessageSubCode code, int subErrorCode, System.Type subErrorType)
        {
            var localization = LocalizationManager.Instance.Server.GetReplyData(code, subErrorCode, subErrorType);

            // Server reply popups always play the error sound.
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Error);
            
            return SpawnOneButtonPopup(localization);
        }

        public GenericPopupOneButton SpawnOneButtonPopup(PopupContentLocalizationData localization)
        {
            return SpawnOneButtonPopup(localization.Title, localization.Content, localization.Button1Text);
        }

        public GenericPopupTwoButton SpawnTwoButtonPopup(string title, string message, string acceptButtonText, string cancelButtonText)
        {
            DestroyCurrentActiveGenericPopup();

            _currentActiveGenericPopup = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.SpawnUiPrefab(GenericPopupTwoButton, true);

            var popup = _currentActiveGenericPopup.GetComponent<GenericPopupTwoButton>();

            popup.InitPopup(title, message, acceptButtonText, cancelButtonText);

            return popup;
        }

        public GenericPopupTwoButton SpawnTwoButtonPopup(PopupType type)
        {
            var localization = LocalizationManager.Instance.GetPopupLocalizationData(type);

            return SpawnTwoButtonPopup(localization.Title, localization.Content, localization.Button1Text, localization.Button2Text);
        }

        /// <summary>
        /// Built from the GenericPopupOneButton prefab. The overlay is switched off, and ReloadGame
        /// is added to the accept button's onClick next to any handler the prefab already has.
        /// </summary>
        public GenericPopupOneButton SpawnConnectionRetryPopup(string title, string message, string acceptButtonText)
        {
            DestroyCurrentActiveConnectionRetryPopup();

            _currentActiveConnectionRetryPopup = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.SpawnUiPrefab(GenericPopupOneButton, true);

            var popup = _currentActiveConnectionRetryPopup.GetComponent<GenericPopupOneButton>();

            popup.InitPopup(title, message, acceptButtonText);

            popup.IsClosingOverlayEnabled = false;

            popup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));

            return popup;
        }

        public void DestroyCurrentActiveGenericPopup()
        {
            // The field is not cleared; once Unity has destroyed the object it compares equal to
            // null, so later calls skip it.
            if (_currentActiveGenericPopup != null)
                NGUITools.Destroy(_currentActiveGenericPopup);
        }

        public void DestroyCurrentActiveConnectionRetryPopup()
        {
            if (_currentActiveConnectionRetryPopup != null)
                NGUITools.Destroy(_currentActiveConnectionRetryPopup);
        }

        public void OnMessageReceived(ErrorCode errorCode, MessageSubCode subCode, string debugMessage = "")
        {
            GenericPopupOneButton popup = null;

            // Only OperationDenied and InternalServerError produce a popup; other codes do
            // nothing.
            switch (errorCode)
            {
                case ErrorCode.OperationDenied:
                    // The error code itself, cast to short, is passed as the sub error code, with
                    // no sub error type.
                    popup = SpawnOneButtonPopup(subCode, (short)errorCode, null);
                    break;
                case ErrorCode.InternalServerError:
                    var errorMessage = LocalizationManager.Instance.Server.InternalServerErrorResponse;
                    popup = SpawnOneButtonPopup(errorMessage.PopupContent.Title, errorMessage.PopupContent.Content, errorMessage.PopupContent.Button1Text);
                    break;
            }

            // Both cases get the same setup as the retry popup: no closing overlay and a reload on
            // accept.
            if (popup != null)
            {
                popup.IsClosingOverlayEnabled = false;
                popup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
            }
        }
        #endregion
    }
}
