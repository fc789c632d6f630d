/*
 * Defines the dispatch point shared by the request error handlers. Handle routes a server error
 * code to one of three abstract hooks and returns whatever code the hook decides, so a subclass
 * can suppress the error as Ok, keep it or replace it. Each concrete handler is tied to a request
 * through MessageSubCode, either by overriding the property or by calling SetMessageSubCode on the
 * base.
 */
using System;
using Common.NetworkCodes;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;

#region

#endregion

namespace LpClient.Network.ErrorHandlers
{
    public abstract class ErrorHandler
    {
        #region Properties

        #region ErrorHandler

        /// <summary>
        /// The private setter only feeds this auto-property, so a subclass that overrides the
        /// getter ignores any value passed to SetMessageSubCode.
        /// </summary>
        public virtual MessageSubCode MessageSubCode { get; private set; }

        #endregion

        #endregion

        #region Public and override methods

        public void SetMessageSubCode(MessageSubCode subCode)
        {
            MessageSubCode = subCode;
        }

        #region ErrorHandler

        public ErrorCode Handle(ErrorCode errorCode, int subErrorCode, string debugMessage = "")
        {
            switch (errorCode)
            {
                case ErrorCode.OperationDenied:
                    errorCode = HandleOperationDenied(errorCode, subErrorCode, debugMessage);
                    break;

                case ErrorCode.OperationInvalid:
                    errorCode = HandleOperationInvalid(errorCode, subErrorCode, debugMessage);
                    break;

                case ErrorCode.InternalServerError:
                    errorCode = HandleInternalServerError(errorCode, subErrorCode, debugMessage);
                    break;

                case ErrorCode.Ok:
                    break;

                // Any code outside these four, such as OkOutOfSync, throws
                // ArgumentOutOfRangeException, so a new ErrorCode value needs its own case here.
                default:
                    throw new ArgumentOutOfRangeException("errorCode", errorCode, null);
            }

            return errorCode;
        }

        #endregion

        #endregion

        #region Non-Public methods

        #region ErrorHandler

        protected abstract ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage);
        protected abstract ErrorCode HandleInternalServerError(ErrorCode errorCode, int subErrorCode, string debugMessage);
        protected abstract ErrorCode HandleOperationInvalid(ErrorCode errorCode, int subErrorCode, string debugMessage);

        #endregion

        #endregion
    }
}
