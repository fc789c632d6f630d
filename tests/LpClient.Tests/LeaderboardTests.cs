/*
 * Checks the leaderboard controller without its screen, with requests answered by hand. A getter
 * returns null and leaves a request in the shared request log. The test calls that request's
 * callback with a board and then reads the board back. Each test gets a new event system, a cached
 * own player with id Me and score 1000, and a new controller.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.Leaderboard;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The controller's rules, on the controller alone (no screen): a board fetched once and the own
    // score gained since applied as the screen (its controller) is enabled again; the refetch rule.
    [Collection("Conf")]
    public class LeaderboardTests
    {
        /// <summary>
        /// Static, so the ids stay the same across this class's tests; Me is the own player's id.
        /// </summary>
        static readonly Guid Me = Guid.NewGuid(), A = Guid.NewGuid(), B = Guid.NewGuid();
        /// <summary>
        /// Every request the client sends lands in Sent; a test answers one by calling its
        /// callback.
        /// </summary>
        readonly SentRequests _requests = SentRequests.Install();
        readonly LeaderBoardController _controller;

        public LeaderboardTests()
        {
            Events.InitializeInstance();
            ClientCache.OwnPlayer = new PlayerInfo { Id = Me, Score = 1000 };
            _controller = new GameObject("LeaderboardController").AddComponent<LeaderBoardController>();
        }

        static LeaderboardEntryCommon Entry(Guid id, int score) => new LeaderboardEntryCommon { Id = id, Score = score };

        [Fact]
        public void ABoardIsFetchedOnceAndTheOwnScoreGainedSinceIsAppliedWhenTheScreenOpensAgain()
        {
            // Nothing is held yet, so null comes back and the request the next line answers is
            // sent.
            Assert.Null(_controller.GetGlobalBoard());
            _requests.Sent.Last().CallTheCallBack(0, new LeaderboardDataCommon { Top = new[] { Entry(A, 1200), Entry(Me, 1000), Entry(B, 900) } });
            var global = _controller.GetGlobalBoard();

            ClientCache.OwnPlayer.Score = 1250;
            _controller.enabled = false;
            // Disabling and enabling stands for the screen closing and opening again.
            _controller.enabled = true;

            // The held board now lists Me first at 1250, ahead of A's 1200: the entry is updated
            // and re-sorted in place.
            Assert.Equal(new[] { (Me, 1250), (A, 1200), (B, 900) }, global.Top.Select(e => (e.Id, e.Score)));
            Assert.Same(global, _controller.GetGlobalBoard());
            // One request in all, so the re-enable reused the held board.
            Assert.Single(_requests.Sent);
        }

        [Fact]
        public void APlayerOnlyAmongTheSurroundingEntriesRefetchesTheBoardWhenPassingTheSecond()
        {
            Assert.Null(_controller.GetLocalBoard());
            // The own player is only in SurroundingEntries, third, behind 1100 and 1050.
            _requests.Sent.Last().CallTheCallBack(0, new LeaderboardDataCommon
            {
                Top = new[] { Entry(A, 5000) },
                SurroundingEntries = new[] { Entry(B, 1100), Entry(Guid.NewGuid(), 1050), Entry(Me, 1000) },
            });
            var local = _controller.GetLocalBoard();

            ClientCache.OwnPlayer.Score = 1040;
            _controller.SetPlayerScore(Me, 1040);
            // 1040 still trails 1050, so the order holds: no new request, only the entry's score
            // changes.
            Assert.Single(_requests.Sent);
            Assert.Equal(1040, local.SurroundingEntries[2].Score);

            ClientCache.OwnPlayer.Score = 1060;
            _controller.SetPlayerScore(Me, 1060);
            // 1060 passes the 1050 entry, the second surrounding one, and the controller fetches
            // the board again.
            Assert.Equal(2, _requests.Sent.Count);
        }

        // The daily global board asked for through the leaderboard's event: the global daily board
        // is requested, and the answer reaches the event's callback.
        [Fact]
        public void TheDailyGlobalBoardAskedForThroughItsEventIsTheGlobalOne()
        {
            new GameObject("LeaderboardSubscriber").AddComponent<LpClient.GameEvents.Subscribers.LeaderboardSubscriber>();
            LeaderboardDataCommon shown = null;
            Events.Fire(new GameEvents.InheritedGameEvents.LeaderboardEvents.GetDailyGlobalLeaderboardEvent { CallBack = (ok, board) => shown = board });

            var request = _requests.Sent.Single();
            Assert.Equal(Common.NetworkCodes.MessageSubCode.GetDailyGlobalBoard, request.MessageSubCode);
            var daily = new LeaderboardDataCommon { Top = new[] { Entry(A, 300), Entry(Me, 200) } };
            request.CallTheCallBack(0, daily);
            // The callback gets the very object the request's callback was given.
            Assert.Same(daily, shown);
        }
    }
}
