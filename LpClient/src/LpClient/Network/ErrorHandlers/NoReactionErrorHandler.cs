/*
 * Leaves failures entirely to the caller. Each of the three hooks returns the incoming error code
 * with no popup, sound, log or loading change, so Handle reports the error unchanged.
 */
using Common.NetworkCodes;
using LpClient.Network.PhotonEngine;

namespace LpClient.Network.ErrorHandlers
{
    #region

    #endregion

    public abstract class NoReactionErrorHandler : ErrorHandler
    {
        #region Constructors and destructor

        protected NoReactionErrorHandler()
        {
        }

        #endregion

        #region ErrorHandler overrides

        #region ErrorHandler

        /// <summary>
        /// Unlike IgnoreErrorHandler, which logs and returns Ok, this lets the error still reach
        /// the caller.
        /// </summary>
        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            return errorCode;
        }

        protected override ErrorCode HandleInternalServerError(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            return errorCode;
        }

        protected override ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            return errorCode;
        }

        #endregion

        #endregion
    }
}
