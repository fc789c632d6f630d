/*
 * Chooses how chat request failures reach the player. Channel authentication failures are returned
 * unchanged with no UI. History fetch failures are logged and reported as Ok. A failed message
 * post shows a non-reloading error popup.
 */
using Common.NetworkCodes;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.Chat
{
    public class AuthenticateForChannelErrorHandler : NoReactionErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.AuthenticateForChannel; }
        }

        #endregion

        #endregion
    }

    public class GetChatHistoryErrorHandler : IgnoreErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetChatHistory; }
        }

        #endregion

        #endregion
    }

    public class PostMessageErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            // The handler answers to PublishMessage, and that is also the key GetMessage uses for
            // the popup text.
            get { return MessageSubCode.PublishMessage; }
        }

        #endregion

        #endregion
    }
}
