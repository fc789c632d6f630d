/*
 * Provides the baseline reaction to a failed request. For each of the three error kinds it turns
 * off the loading indicator and passes the error code, the handler's sub code and the server's
 * debug message to PopupSpawner. It then returns the code unchanged.
 */
using Common.NetworkCodes;
using LpClient.GameState;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;


namespace LpClient.Network.ErrorHandlers
{
    #region

    #endregion

    public class DefaultErrorHandler : ErrorHandler
    {
        #region Properties

        #region ErrorHandler

        /// <summary>
        /// NoSubCode marks the generic fallback; subclasses override this so the popup spawner
        /// receives their own sub code.
        /// </summary>
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.NoSubCode; }
        }

        #endregion

        #endregion

        #region Public and override methods

        #region ErrorHandler

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // Loading is turned off unconditionally here, unlike NoReloadErrorHandler, which
            // checks IsShowingLoading first.
            GameStateManager.Instance.ToggleLoading(false);
            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.OnMessageReceived(errorCode, MessageSubCode, debugMessage);
            return errorCode;
        }

        protected override ErrorCode HandleInternalServerError(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            GameStateManager.Instance.ToggleLoading(false);
            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.OnMessageReceived(errorCode, MessageSubCode, debugMessage);
            return errorCode;
        }

        protected override ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            GameStateManager.Instance.ToggleLoading(false);
            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.OnMessageReceived(errorCode, MessageSubCode, debugMessage);
            return errorCode;
        }

        #endregion

        #endregion
    }
}
