/*
 * Supplies fixed in-memory leaderboards through ILeaderboardModel, with the same properties as
 * LeaderBoardData but no network traffic. Each getter builds its board on the first read and
 * assigns it through the setter. The controller's Show method therefore runs synchronously inside
 * that first read, and the getter does not return null the way LeaderBoardData does. Later reads
 * return the same instances. SetPlayerScore changes nothing, so the data stays as built until a
 * caller assigns a board through a setter.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.Leaderboard
{
    public class LeaderboardTestModel : ILeaderboardModel
    {
        /// <summary>
        /// The controller that every setter notifies; it is the only collaborator this model uses.
        /// </summary>
        private readonly LeaderBoardController _controller;
        /// <summary>
        /// Null until the first read builds the board or a caller assigns one. Assigning null makes
        /// the next read build a fresh sample board.
        /// </summary>
        private LeaderboardDataCommon _globalBoard;
        private LeaderboardDataCommon _globalDailyBoard;
        private LeaderboardDataCommon _localBoard;
        private LeaderboardDataCommon _localDailyBoard;
        private LeaderboardDataCommon _allianceBoard;
        private LeaderboardEntryCommon[] _friendBoardEntries;

        /// <summary>
        /// The controller must not be null, because the first read of any board calls one of its
        /// Show methods through the setter.
        /// </summary>
        public LeaderboardTestModel(LeaderBoardController controller)
        {
            _controller = controller;
        }

        public LeaderboardDataCommon GlobalBoard
        {
            get
            {
                // Where LeaderBoardData would send a request and return null, this branch fills
                // the field at once. A caller that shows a loading state for null will therefore
                // not see that state with this model.
                if (_globalBoard == null)
                {
                    // The only sample with surrounding rows and a rank. Top has nine entries
                    // already in descending score order, seven of them tied at 34. There are five
                    // surrounding entries, all scoring 34, and the rank is 10001. No entry is
                    // given an Id.
                    GlobalBoard = new LeaderboardDataCommon
                    {
                        Top = new[]
                        {
                            new LeaderboardEntryCommon() {Level = 3, Name = "Man", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Woman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "Peasant", Score = 34},
                        },
                        SurroundingEntries = new[]
                        {
                            new LeaderboardEntryCommon() {Level = 1, Name = "SomeDude", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "SomeDude", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "PlainOldMe", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "SomeDude", Score = 34},
                            new LeaderboardEntryCommon() {Level = 1, Name = "SomeDude", Score = 34},
                        },
                        Rank = 10001
                    };
                }

                return _globalBoard;
            }
            set
            {
                _globalBoard = value;
                // Runs on every assignment, including the one the getter makes on its first read.
                _controller.ShowGlobalBoard(_globalBoard);
            }
        }

        public LeaderboardDataCommon GlobalDailyBoard
        {
            get
            {
                if (_globalDailyBoard == null)
                {
                    // Only Top is set, with two entries scoring 100 and 99. SurroundingEntries and
                    // Rank are left at whatever LeaderboardDataCommon defaults to.
                    GlobalDailyBoard = new LeaderboardDataCommon
                    {
                        Top = new []
                        {
                            new LeaderboardEntryCommon() {Level = 3, Name = "DailyMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "DailyWoman", Score = 99},
                        }
                    };
                }

                return _globalDailyBoard;
            }
            set
            {
                _globalDailyBoard = value;
                _controller.ShowGlobalDailyBoard(_globalDailyBoard);
            }
        }

        public LeaderboardDataCommon LocalBoard
        {
            get
            {
                if (_localBoard == null)
                {
                    // Same shape as the daily global sample: Top only, two entries scoring 100
                    // then 99, no surrounding rows or rank.
                    LocalBoard = new LeaderboardDataCommon
                    {
                        Top = new[]
                        {
                            new LeaderboardEntryCommon() {Level = 3, Name = "LocalMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "LocalWoman", Score = 99},
                        },
                    };
                }

                return _localBoard;
            }
            set
            {
                _localBoard = value;
                _controller.ShowLocalBoard(_localBoard);
            }
        }

        public LeaderboardDataCommon LocalDailyBoard
        {
            get
            {
                if (_localDailyBoard == null)
                {
                    // Also Top only with two entries. The global board is the only sample here
                    // that carries surrounding rows.
                    LocalDailyBoard = new LeaderboardDataCommon()
                    {
                        Top = new[]
                        {
                            new LeaderboardEntryCommon() {Level = 3, Name = "LocalDailyMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "LocalDailyWoman", Score = 99},
                        },
                    };
                }

                return _localDailyBoard;
            }
            set
            {
                _localDailyBoard = value;
                _controller.ShowLocalDailyBoard(_localDailyBoard);
            }
        }

        public LeaderboardDataCommon AllianceBoard
        {
            get
            {
                if (_allianceBoard == null)
                {
                    // Twenty-six Top entries alternating between scores of 100 and 99, so unlike
                    // the other samples this list is not in descending order. No surrounding rows
                    // or rank are set.
                    AllianceBoard = new LeaderboardDataCommon()
                    {
                        Top = new LeaderboardEntryCommon[] 
                        {
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                            new LeaderboardEntryCommon() {Level = 3, Name = "AllianceMan", Score = 100},
                            new LeaderboardEntryCommon() {Level = 1, Name = "AllianceWoman", Score = 99},
                        }
                    };
                }

                return _allianceBoard;
            }
            set
            {
                _allianceBoard = value;
                _controller.ShowAllianceBoard(_allianceBoard);
            }
        }

        public LeaderboardEntryCommon[] FriendBoardEntries
        {
            get
            {
                if (_friendBoardEntries == null)
                {
                    // A bare array of two entries, 100 then 99, matching the friend board's array
                    // type rather than a LeaderboardDataCommon.
                    FriendBoardEntries = new LeaderboardEntryCommon[]
                    {
                        new LeaderboardEntryCommon() {Level = 3, Name = "FriendlyMan", Score = 100},
                        new LeaderboardEntryCommon() {Level = 1, Name = "FriendlyWoman", Score = 99},
                    };
                }

                return _friendBoardEntries;
            }
            set
            {
                _friendBoardEntries = value;
                _controller.ShowFriendBoard(_friendBoardEntries);
            }
        }

        /// <summary>
        /// Ignores all arguments and returns at once, so no sample board's scores change and no
        /// controller Show call is made.
        /// </summary>
        public void SetPlayerScore(Guid playerId, int score, int dailyScore)
        {
            return;
        }
    }
}
