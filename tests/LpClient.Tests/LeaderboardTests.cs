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
    [Collection("Conf")]
    public class LeaderboardTests
    {
        static readonly Guid Me = Guid.NewGuid(), A = Guid.NewGuid(), B = Guid.NewGuid();
        readonly SentRequests _requests = SentRequests.Install();
        readonly GameObject _screen = new GameObject("Leaderboard");
        readonly LeaderBoardController _controller;

        public LeaderboardTests()
        {
            Events.InitializeInstance();
            ClientCache.OwnPlayer = new PlayerInfo { Id = Me, Score = 1000 };
            // the screen as the scene holds it: a view wired to its controller, awoken on opening
            _screen.SetActive(false);
            _controller = _screen.AddComponent<LeaderBoardController>();
            _screen.AddComponent<LeaderboardView>().LeaderboardController = _controller;
            _screen.SetActive(true);
        }

        static LeaderboardEntryCommon Entry(Guid id, int score) => new LeaderboardEntryCommon { Id = id, Score = score };

        LeaderboardDataCommon Fetch(Func<LeaderboardDataCommon> read, LeaderboardDataCommon reply)
        {
            Assert.Null(read());
            _requests.Sent.Last().CallTheCallBack(0, reply);
            return read();
        }

        [Fact]
        public void BoardsAreFetchedOnceAndTheOwnScoreGainedSinceIsAppliedWhenTheScreenOpensAgain()
        {
            var global = Fetch(_controller.GetGlobalBoard, new LeaderboardDataCommon { Top = new[] { Entry(A, 1200), Entry(Me, 1000), Entry(B, 900) } });
            var daily = Fetch(_controller.GetGlobalDailyBoard, new LeaderboardDataCommon { Top = new[] { Entry(A, 50), Entry(Me, 40) } });
            Assert.Equal(2, _requests.Sent.Count);

            ClientCache.OwnPlayer.Score = 1250;
            _screen.SetActive(false);
            _screen.SetActive(true);

            Assert.Equal(new[] { (Me, 1250), (A, 1200), (B, 900) }, global.Top.Select(e => (e.Id, e.Score)));
            Assert.Equal(new[] { (Me, 290), (A, 50) }, daily.Top.Select(e => (e.Id, e.Score)));
            Assert.Same(global, _controller.GetGlobalBoard());
            Assert.Equal(2, _requests.Sent.Count);
        }

        [Fact]
        public void APlayerOnlyAmongTheSurroundingEntriesRefetchesTheBoardWhenPassingTheSecond()
        {
            var local = Fetch(_controller.GetLocalBoard, new LeaderboardDataCommon
            {
                Top = new[] { Entry(A, 5000) },
                SurroundingEntries = new[] { Entry(B, 1100), Entry(Guid.NewGuid(), 1050), Entry(Me, 1000) },
            });

            ClientCache.OwnPlayer.Score = 1040;
            _controller.SetPlayerScore(Me, 1040);
            Assert.Single(_requests.Sent);
            Assert.Equal(1040, local.SurroundingEntries[2].Score);

            ClientCache.OwnPlayer.Score = 1060;
            _controller.SetPlayerScore(Me, 1060);
            Assert.Equal(2, _requests.Sent.Count);
        }
    }
}
