/*
 * MonoBehaviour that sits between a leaderboard model and a view. Awake picks a test or live
 * model, the Get methods return the model's boards, and the Show methods forward boards to the
 * view once one is set. Showing a daily board first records snapshots of the player's total and
 * daily score. SetPlayerScore uses these snapshots to estimate the daily score without fetching
 * again.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.Leaderboard
{
    public class LeaderBoardController: MonoBehaviour
    {
        /// <summary>
        /// Read in Awake to choose LeaderboardTestModel over LeaderBoardData. In test mode,
        /// OnEnable also skips pushing the cached player score.
        /// </summary>
        public bool Test;
        private ILeaderboardModel _leaderBoardData;
        private LeaderboardView _view;
        private int _playerScoreOnDailyFetch;
        /// <summary>
        /// Snapshots taken when a daily board is shown: the player's total score at that moment and
        /// the player's own daily entry score. Both stay 0 until the first daily board arrives.
        /// </summary>
        private int _playerDailyScoreOnDailyFetch;

        private void Awake()
        {
            if (Test)
            {
                _leaderBoardData = new LeaderboardTestModel(this);
            }
            else
            {
                _leaderBoardData = new LeaderBoardData(this);
            }
        }

        private void OnEnable()
        {
            if (!this.Test)
            {
                // Awake has already set the model by this point, so each enable pushes the cached
                // own-player score to it.
                SetPlayerScore(ClientCache.OwnPlayer.Id, ClientCache.OwnPlayer.Score);
            }
        }

        /// <summary>
        /// Until a view is set, every Show method returns without doing anything, including the
        /// daily score snapshot.
        /// </summary>
        public void SetView(LeaderboardView view)
        {
            this._view = view;
        }

        public LeaderboardDataCommon GetGlobalBoard()
        {
            return _leaderBoardData.GlobalBoard;
        }

        public LeaderboardDataCommon GetGlobalDailyBoard()
        {
            return _leaderBoardData.GlobalDailyBoard;
        }

        public LeaderboardDataCommon GetLocalBoard()
        {
            return _leaderBoardData.LocalBoard;
        }

        public LeaderboardDataCommon GetLocalDailyBoard()
        {
            return _leaderBoardData.LocalDailyBoard;
        }

        public LeaderboardEntryCommon[] GetFriendEntries()
        {
            return _leaderBoardData.FriendBoardEntries;
        }

        public LeaderboardDataCommon GetAllianceBoard()
        {
            return _leaderBoardData.AllianceBoard;
        }

        public void ShowGlobalBoard(LeaderboardDataCommon leaderboardData)
        {
            if (_view != null)
            {
                this._view.ShowGlobalBoard(leaderboardData);
            }
        }

        public void ShowGlobalDailyBoard(LeaderboardDataCommon leaderboardData)
        {
            if (_view != null)
            {
                // The snapshot is taken before the view shows the board, so SetPlayerScore calls
                // after this measure gains from this fetch.
                SolveValuesForDailyScore (leaderboardData);
                this._view.ShowGlobalDailyBoard(leaderboardData);
            }
        }

        public void ShowLocalBoard(LeaderboardDataCommon leaderboardData)
        {
            if (_view != null)
            {
                this._view.ShowLocalBoard(leaderboardData);
            }
        }

        public void ShowLocalDailyBoard(LeaderboardDataCommon leaderboardData)
        {
            if (_view != null)
            {
                SolveValuesForDailyScore(leaderboardData);
                this._view.ShowLocalDailyBoard(leaderboardData);
            }
        }

        public void ShowFriendBoard(LeaderboardEntryCommon[] leaderboardEntries)
        {
            if (_view != null)
            {
                this._view.ShowFriendBoard(leaderboardEntries);
            }
        }

        public void ShowAllianceBoard(LeaderboardDataCommon leaderboardData)
        {
            if (_view != null)
            {
                this._view.ShowAllianceBoard(leaderboardData);
            }
        }

        /// <summary>
        /// The daily score is always computed from the cached own player's score, whatever playerId
        /// is passed. For example, if the daily fetch saw total 1000 and daily 150 and the cache
        /// now holds 1040, the daily score is 150 + 40 = 190. Before any daily fetch both snapshots
        /// are 0, so the daily score equals the cached total.
        /// </summary>
        public void SetPlayerScore(Guid playerId, int score)
        {
            if (_leaderBoardData != null)
            {
                int playerDailyScore = _playerDailyScoreOnDailyFetch + (ClientCache.OwnPlayer.Score - _playerScoreOnDailyFetch);
                _leaderBoardData.SetPlayerScore(playerId, score, playerDailyScore);
            }
        }

        /// <summary>
        /// The total-score snapshot is always updated. The daily snapshot changes only when the
        /// player's own entry is found in Top or SurroundingEntries; otherwise it keeps its
        /// previous value.
        /// </summary>
        private void SolveValuesForDailyScore(LeaderboardDataCommon leaderboardData)
        {
            _playerScoreOnDailyFetch = ClientCache.OwnPlayer.Score;

            if (leaderboardData != null && leaderboardData.Top != null)
            {
                var listOfLeaderBoardEntries = leaderboardData.Top.ToList();
                if (leaderboardData.SurroundingEntries != null)
                {
                    listOfLeaderBoardEntries.AddRange(leaderboardData.SurroundingEntries);
                }

                // Top entries are searched before surrounding entries, and the first entry with
                // the player's id is used.
                var ownLeaderBoardEntry = listOfLeaderBoardEntries.FirstOrDefault(e => e.Id == ClientCache.OwnPlayer.Id);
                if (ownLeaderBoardEntry != null)
                {
                    _playerDailyScoreOnDailyFetch = ownLeaderBoardEntry.Score;
                }
            }
        }
    }
}
