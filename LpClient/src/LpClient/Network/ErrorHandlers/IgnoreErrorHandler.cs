/*
 * Swallows every error for its request. Each of the three error kinds only writes an info line
 * naming the sub code to PhotonLog and returns Ok, so Handle reports success to the caller. The
 * class is concrete and serves as the base for several fetch handlers.
 */
using Common.NetworkCodes;
using LpClient.Network.PhotonEngine;

#region

#endregion

namespace LpClient.Network.ErrorHandlers
{
    public class IgnoreErrorHandler : ErrorHandler
    {
        #region Constructors and destructor

        /// <summary>
        /// Because the class is public and concrete, it can be created directly; its MessageSubCode
        /// then comes only from SetMessageSubCode.
        /// </summary>
        public IgnoreErrorHandler()
        {
        }

        #endregion

        #region Public and override methods

        #region ErrorHandler

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            PhotonLog.Info(MessageSubCode + " operation denied ignored");
            return ErrorCode.Ok;
        }

        protected override ErrorCode HandleInternalServerError(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            PhotonLog.Info(MessageSubCode + " internal server error ignored");
            return ErrorCode.Ok;
        }

        protected override ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            PhotonLog.Info(MessageSubCode + " operation invalid error ignored");
            return ErrorCode.Ok;
        }

        #endregion

        #endregion
    }
}
