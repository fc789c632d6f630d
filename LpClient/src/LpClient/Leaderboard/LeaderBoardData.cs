/*
 * Keeps the client's copies of six leaderboards and hands each to the LeaderBoardController as it
 * arrives from the server. Reading a board property returns the cached copy. While the field is
 * still null, the read sends the matching request through MessageHandler and returns null. The
 * request callback assigns the reply through the property setter, which stores the board and calls
 * the controller's Show method for it. SetPlayerScore edits only boards that are already loaded,
 * re-sorts them locally where it can and asks the server again where it cannot. It then reassigns
 * each board so the controller redraws it.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using Combat.Network.Requests.Leaderboards;
using LpClient.Network.PhotonEngine;

namespace LpClient.Leaderboard
{
    public class LeaderBoardData : ILeaderboardModel
    {
        /// <summary>
        /// Receives every board the setters store; each of the six setters forwards its value here.
        /// </summary>
        private readonly LeaderBoardController _controller;
        /// <summary>
        /// Null means not loaded yet, and the getters treat null as the cue to send a request.
        /// </summary>
        private LeaderboardDataCommon _globalBoard;
        private LeaderboardDataCommon _globalDailyBoard;
        private LeaderboardDataCommon _localBoard;
        private LeaderboardDataCommon _localDailyBoard;
        private LeaderboardDataCommon _allianceBoard;
        private LeaderboardEntryCommon[] _friendBoardEntries;

        public LeaderBoardData(LeaderBoardController controller)
        {
            _controller = controller;
        }

        public LeaderboardDataCommon GlobalBoard
        {
            get
            {
                // Every read while the field is still null sends a new request, so callers keep
                // getting null until a reply has been assigned.
                if (_globalBoard == null)
                {
                    FetchGlobalBoard();
                    return null;
                }

                return _globalBoard;
            }
            set
            {
                // The network callback and SetPlayerScore both assign through this setter, so
                // every update, not only the first load, reaches the controller.
                _globalBoard = value;
                _controller.ShowGlobalBoard(_globalBoard);
            }
        }

        private void FetchGlobalBoard()
        {
            MessageHandler.Instance.SendOperation(
                new GetGlobalBoardRequest((returnCode, leaderBoardData) => { GlobalBoard = leaderBoardData; }));
        }

        public LeaderboardDataCommon GlobalDailyBoard
        {
            get
            {
                if (_globalDailyBoard == null)
                {
                    FetchGlobalDailyBoard();
                    return null;
                }

                return _globalDailyBoard;
            }
            set
            {
                _globalDailyBoard = value;
                _controller.ShowGlobalDailyBoard(_globalDailyBoard);
            }
        }

        private void FetchGlobalDailyBoard()
        {
            MessageHandler.Instance.SendOperation(
                new GetDailyGlobalBoardRequest(
                    (returnCode, leaderBoardData) => { GlobalDailyBoard = leaderBoardData; }));
        }

        public LeaderboardDataCommon LocalBoard
        {
            get
            {
                if (_localBoard == null)
                {
                    FetchLocalBoard();
                    return null;
                }

                return _localBoard;
            }
            set
            {
                _localBoard = value;
                _controller.ShowLocalBoard(_localBoard);
            }
        }

        private void FetchLocalBoard()
        {
            MessageHandler.Instance.SendOperation(
                new GetLocalBoardRequest((returnCode, leaderBoardData) => { LocalBoard = leaderBoardData; }));
        }

        public LeaderboardDataCommon LocalDailyBoard
        {
            get
            {
                if (_localDailyBoard == null)
                {
                    FetchLocalDailyBoard();
                    return null;
                }

                return _localDailyBoard;
            }
            set
            {
                _localDailyBoard = value;
                _controller.ShowLocalDailyBoard(_localDailyBoard);
            }
        }

        private void FetchLocalDailyBoard()
        {
            MessageHandler.Instance.SendOperation(
                new GetDailyLocalBoardRequest(
                    (returnCode, leaderBoardData) => { LocalDailyBoard = leaderBoardData; }));
        }

        public LeaderboardDataCommon AllianceBoard {
            get
            {
                if (_allianceBoard == null)
                {
                    FetchAllianceBoard();
                    return null;
                }

                return _allianceBoard;
            }
            set
            {
                _allianceBoard = value;
                _controller.ShowAllianceBoard(_allianceBoard);
            }
        }

        private void FetchAllianceBoard()
        {
            MessageHandler.Instance.SendOperation(
                new GetAllianceBoardRequest((returnCode, leaderboardData) => { AllianceBoard = leaderboardData; }));
        }

        public LeaderboardEntryCommon[] FriendBoardEntries
        {
            get
            {
                if (_friendBoardEntries == null)
                {
                    FetchFriendsBoard();
                    return null;
                }

                return _friendBoardEntries;
            }
            set
            {
                _friendBoardEntries = value;
                _controller.ShowFriendBoard(_friendBoardEntries);
            }
        }

        private void FetchFriendsBoard()
        {
            MessageHandler.Instance.SendOperation(
                new GetFriendBoardRequest((returnCode, entries) => { FriendBoardEntries = entries; }));
        }

        /// <summary>
        /// Uses score for the all-time and friend boards and dailyScore for the two daily boards.
        /// Boards that are still null are skipped rather than fetched. The alliance board is not
        /// touched here.
        /// </summary>
        public void SetPlayerScore(Guid playerId, int score, int dailyScore)
        {

            if (_globalBoard != null)
            {
                // Passing the fetch method lets UpdateBoard request a fresh board when the
                // player's new position can't be worked out locally.
                GlobalBoard = UpdateBoard(_globalBoard, playerId, score, FetchGlobalBoard);
            }
           
            if (_globalDailyBoard != null)
            {
                GlobalDailyBoard = UpdateBoard(_globalDailyBoard, playerId, dailyScore, FetchGlobalDailyBoard);
            }

            if (_localBoard != null)
            {
                LocalBoard = UpdateBoard(_localBoard, playerId, score, FetchLocalBoard);
            }

            if (_localDailyBoard != null)
            {
                LocalDailyBoard = UpdateBoard(_localDailyBoard, playerId, dailyScore, FetchLocalDailyBoard);
            }

            if (_friendBoardEntries != null)
            {
                // Friend boards are plain entry arrays with no surrounding rows, so the overload
                // without a refetch is used.
                FriendBoardEntries = UpdateBoard(_friendBoardEntries, playerId, score);
            }
        }

        /// <summary>
        /// Changes the given board in place and returns the same instance. If the player is in Top,
        /// the score is set and Top is re-sorted highest first. Otherwise the player is looked up
        /// in SurroundingEntries, and a refetch is triggered only when the new score beats the
        /// entry at index 1. A player found in neither list leaves the board unchanged.
        /// </summary>
        private LeaderboardDataCommon UpdateBoard(LeaderboardDataCommon leaderboardData, Guid playerId, int score, Action refetch)
        {
            if (leaderboardData != null && leaderboardData.Top != null)
            {
                var entry = leaderboardData.Top.FirstOrDefault(e => e.Id == playerId);
                if (entry != null)
                {
                    entry.Score = score;
                    // Example: Top scores 100, 80, 50, with the player at 50 now scoring 90,
                    // become 100, 90, 80. OrderByDescending is stable, so tied scores keep their
                    // previous relative order.
                    leaderboardData.Top = leaderboardData.Top.OrderByDescending(p => p.Score).ToArray();
                }
                else if (leaderboardData.SurroundingEntries != null)
                {
                    entry = leaderboardData.SurroundingEntries.FirstOrDefault(e => e.Id == playerId);
                    if (entry != null)
                    {
                        entry.Score = score;
                        // The surrounding entries are a snapshot from the server, so the player's new
                        // position among them cannot be computed locally. If the new score is higher
                        // than the second surrounding entry, fetch the board again from the server.
                        if (entry.Score > leaderboardData.SurroundingEntries[1].Score)
                        {
                            // Example: surrounding scores 60, 55, 50, 45, 40, with the player at
                            // 50 now scoring 58, beat 55 at index 1 and trigger a refetch, while
                            // 54 would not. Reading index 1 requires SurroundingEntries to hold at
                            // least two entries.
                            refetch();
                        }
                    }
                }
            }
            // Returns the object it was given, so the caller's reassignment through the setter is
            // what makes the controller redraw it.
            return leaderboardData;
        }

        /// <summary>
        /// Returns null for null input. Otherwise it sets the player's score if the player is found
        /// and returns a new array sorted highest first, even when the player is absent.
        /// </summary>
        private LeaderboardEntryCommon[] UpdateBoard(LeaderboardEntryCommon[] entries, Guid playerId, int score)
        {
            if (entries == null)
            {
                return null;
            }

            var entry = entries.FirstOrDefault(e => e.Id == playerId);
            if (entry != null)
            {
                entry.Score = score;
            }
            // This sorted copy replaces the original array once it is assigned back through
            // FriendBoardEntries.
            return entries.OrderByDescending(p => p.Score).ToArray();
        }
    }
}
