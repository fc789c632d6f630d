/*
 * Maps each alliance role change request, whether assigning a leader or promoting and demoting
 * between ranks, to NoReloadErrorHandler. A denied, invalid or server-failed role change therefore
 * hides any loading indicator, shows a localized one-button popup and plays the error sound, while
 * the game keeps its current state.
 */
using Common.NetworkCodes;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.AllianceRole
{
    public class AssignLeaderErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        /// <summary>
        /// Each override ties the handler to one sub code, and that value is also the key
        /// GetMessage uses to look up the popup text.
        /// </summary>
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.AssignLeader; }
        }

        #endregion

        #endregion
    }

    public class DemoteToConstructorErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.DemoteToConstructor; }
        }

        #endregion

        #endregion
    }

    public class DemoteToMemberErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.DemoteToMember; }
        }

        #endregion

        #endregion
    }

    public class PromoteToConstuctorErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.PromoteToConstructor; }
        }

        #endregion

        #endregion
    }

    public class PromoteToOfficerErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.PromoteToOfficer; }
        }

        #endregion
    }
}
