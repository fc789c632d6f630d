/*
 * Sets error handling for login and account linking requests. Linking and loading accounts through
 * platform services uses NoReloadErrorHandler, except that a Facebook link denial is returned
 * silently. Device ID login replaces the generic popup: a denial shows a PlayerBanned popup with
 * its overlay and accept button turned off, and an invalid login offers a support conversation
 * through HelpShiftManager. Internal server errors on device login keep DefaultErrorHandler's
 * behavior.
 */
using Common.Enum;
using Common.NetworkCodes;
using LpClient.Audio;
using LpClient.HelpShift;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.Network.ErrorHandlers.Login
{
    #region

    #endregion

    public class ConnectFacebookErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ConnectFacebook; }
        }

        #endregion

        #endregion

        #region NoReloadErrorHandler

        /// <summary>
        /// Denials return the code with no popup, sound or loading change, while invalid and server
        /// errors still use the NoReloadErrorHandler popup.
        /// </summary>
        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            return errorCode;
        }

        #endregion
    }

    public class ConnectGameCenterErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ConnectGameCenter; }
        }

        #endregion

        #endregion
    }

    public class ConnectGooglePlayErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ConnectGooglePlay; }
        }

        #endregion

        #endregion
    }

    public class LoadExistingAccountGameCenterErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.LoadExistingAccountGameCenter; }
        }

        #endregion

        #endregion
    }

    public class LoadExistingAccountGooglePlayErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.LoadExistingAccountGooglePlay; }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Only the denial and invalid cases are replaced, and neither one reads the sub error code.
    /// </summary>
    public class LoginWithDeviceIdErrorHandler : DefaultErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.LoginWithDeviceId; }
        }

        #endregion

        #endregion

        #region Public and override methods

        #region DefaultErrorHandler

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // Loading is not turned off here, unlike in DefaultErrorHandler.
            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.PlayerBanned);
            // With both the overlay and the accept button hidden, the popup has no shown way to
            // close it.
            popup.ClosingOverlay.SetState(false);
            popup.AcceptButton.SetState(false);
            return errorCode;
        }

        protected override ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // As with a denial, the loading indicator is left as is.
            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.SupportCannotLogIn);
            popup.ClosingOverlay.SetState(false);
            // Accepting first initializes HelpShiftManager without login and then opens the
            // conversation, so initialization always comes before the conversation is shown.
            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.InitializeWithoutLogin();
                SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.OnShowConversationClick();
            }));
            return errorCode;
        }

        #endregion

        #endregion
    }
}
