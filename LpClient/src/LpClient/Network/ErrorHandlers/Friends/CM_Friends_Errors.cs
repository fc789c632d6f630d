/*
 * Sets error handling for friend requests. Friend operations show a non-reloading popup whose text
 * is resolved against FriendErrorCode. Name lookups go through TryAgainLaterErrorHandler. Friend
 * list fetches are logged and reported as Ok.
 */
using Common.Localization;
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;
using LpClient.Localization;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.Friends
{
    public class FriendOperationErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.FriendOperation; }
        }

        #endregion

        #endregion

        #region NoReloadErrorHandler

        /// <summary>
        /// Overrides the base lookup to pass FriendErrorCode and leaves out its fallback to
        /// DefaultNoReloadResponse, so the server's generic default reply can appear as is.
        /// </summary>
        protected override PopupContentLocalizationData GetMessage(ErrorCode errorCode, int subErrorCode)
        {
            return LocalizationManager.Instance.Server.GetReplyData(MessageSubCode, subErrorCode, typeof (FriendErrorCode));
        }

        #endregion
    }

    public class GetFriendByNameErrorHandler : TryAgainLaterErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetFriendByName; }
        }

        #endregion

        #endregion
    }

    public class GetFriendsErrorHandler : IgnoreErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetFriends; }
        }

        #endregion

        #endregion
    }
}
