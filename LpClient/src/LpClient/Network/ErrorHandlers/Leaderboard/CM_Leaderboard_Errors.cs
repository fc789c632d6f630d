/*
 * Sets error handling for leaderboard requests. The alliance, friend, global and local boards and
 * both daily boards share LeaderBoardErrorHandlerBase, an empty abstract layer over
 * TryAgainLaterErrorHandler, so all six react alike and a change to the base affects them all.
 * Only the alliance member board differs: its errors are logged and reported as Ok through
 * IgnoreErrorHandler.
 */
using Common.NetworkCodes;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.Leaderboard
{
    /// <summary>
    /// Its error reactions all come from TryAgainLaterErrorHandler through
    /// LeaderBoardErrorHandlerBase.
    /// </summary>
    public class GetAllianceBoardErrorHandler : LeaderBoardErrorHandlerBase
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetAllianceBoard; }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Unlike the other boards, member board failures never reach the player, and the caller gets
    /// Ok.
    /// </summary>
    public class GetAllianceMemberBoardErrorHandler : IgnoreErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetAllianceMemberBoard; }
        }

        #endregion

        #endregion
    }

    public class GetFriendBoardErrorHandler : LeaderBoardErrorHandlerBase
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetFriendBoard; }
        }

        #endregion

        #endregion
    }

    public class GetGlobalBoardErrorHandler : LeaderBoardErrorHandlerBase
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetGlobalBoard; }
        }

        #endregion

        #endregion
    }

    public class GetGlobalDailyBoardErrorHandler : LeaderBoardErrorHandlerBase
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            // The class name puts Global before Daily, while the sub code is GetDailyGlobalBoard.
            get { return MessageSubCode.GetDailyGlobalBoard; }
        }

        #endregion

        #endregion
    }

    public class GetLocalBoardErrorHandler : LeaderBoardErrorHandlerBase
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetLocalBoard; }
        }

        #endregion

        #endregion
    }

    public class GetLocalDailyBoardErrorHandler : LeaderBoardErrorHandlerBase
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetDailyLocalBoard; }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Adds nothing to TryAgainLaterErrorHandler; it groups the board handlers under one type where
    /// shared leaderboard behavior can be added.
    /// </summary>
    public abstract class LeaderBoardErrorHandlerBase : TryAgainLaterErrorHandler
    {
        #region Constructors and destructor

        protected LeaderBoardErrorHandlerBase()
        {
        }

        #endregion
    }
}
