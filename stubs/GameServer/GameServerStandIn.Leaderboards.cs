// Part of the game-server stand-in: the leaderboards. The players the server knows (the one player and
// the others of _players) are ranked by their score: globally, within the player's cluster (local) and
// among the player's friends; the daily boards rank the score gained since the game day began. A board
// holds its top and, for a player below it, the entries around the player, sized by the configuration's
// LeaderboardConstant.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        // Each player's score as the game day began: the state's when the server starts (it was saved
        // before), taken again at the first look of each later game day.
        readonly Dictionary<Guid, int> _scoresAtDayStart = new Dictionary<Guid, int>();
        string _scoreDay;

        void RegisterLeaderboardOperations()
        {
            DailyScore(_state.Player);
            _operations.Add(MessageSubCode.GetGlobalBoard, r => Board(RankedPlayers().Select(p => Entry(p, p.Score))));
            _operations.Add(MessageSubCode.GetLocalBoard, r => Board(RankedPlayers().Where(p => p.ClusterId == _state.Player.ClusterId).Select(p => Entry(p, p.Score))));
            _operations.Add(MessageSubCode.GetDailyGlobalBoard, r => Board(RankedPlayers().Select(p => Entry(p, DailyScore(p)))));
            _operations.Add(MessageSubCode.GetDailyLocalBoard, r => Board(RankedPlayers().Where(p => p.ClusterId == _state.Player.ClusterId).Select(p => Entry(p, DailyScore(p)))));
            _operations.Add(MessageSubCode.GetFriendBoard, r => FriendEntries());
            _operations.Add(MessageSubCode.GetAllianceBoard, r => Board(_state.Alliance == null
                ? new LeaderboardEntryCommon[0]
                : new[] { new LeaderboardEntryCommon { Id = _state.Alliance.Id, Name = _state.Alliance.Name, Level = _state.Alliance.Level, Score = _state.Alliance.AlliancePoints } }));
        }

        // The one player and the other players the server knows.
        IEnumerable<PlayerCommon> RankedPlayers()
        {
            return new[] { _state.Player }.Concat(_players.Values.Where(p => p.Id != _state.Player.Id));
        }

        // A player's row; the one player's level read from his XP, as the client reads it.
        LeaderboardEntryCommon Entry(PlayerCommon player, int score)
        {
            var level = player == _state.Player ? new PlayerLevelLogic().ResolveLevel(player.TotalXP) : player.Level;
            return new LeaderboardEntryCommon { Id = player.Id, Name = player.Name, Level = level, Score = score };
        }

        int DailyScore(PlayerCommon player)
        {
            var today = DailiesLogic.GetGameDay(DateTime.UtcNow);
            if (_scoreDay != today)
            {
                if (_scoreDay != null)
                {
                    _scoresAtDayStart.Clear();
                }
                _scoreDay = today;
            }
            int atDayStart;
            if (!_scoresAtDayStart.TryGetValue(player.Id, out atDayStart))
            {
                _scoresAtDayStart[player.Id] = atDayStart = player.Score;
            }
            return player.Score - atDayStart;
        }

        // The player and his friends (FriendStatus.Friends), best first; a friend the server holds no
        // record of stands at no score.
        LeaderboardEntryCommon[] FriendEntries()
        {
            var friends = (_state.Friends ?? new FriendCommon[0]).Where(f => f.Status == (byte)FriendStatus.Friends)
                .Select(f => _players.ContainsKey(f.FriendPlayerId) ? Entry(_players[f.FriendPlayerId], _players[f.FriendPlayerId].Score) : new LeaderboardEntryCommon { Id = f.FriendPlayerId, Name = f.FriendName });
            return new[] { Entry(_state.Player, _state.Player.Score) }.Concat(friends).OrderByDescending(e => e.Score).ThenBy(e => e.Name).ToArray();
        }

        // The entries ranked by score (at most MaxPlayersOnLeaderboard): the top ones, and for a player
        // below them the entries from ShowAroundPlayerAmount ranks above him to as many below (the
        // client numbers them from two ranks above the player's).
        LeaderboardDataCommon Board(IEnumerable<LeaderboardEntryCommon> entries)
        {
            var constant = Conf.Instance.LeaderboardConstant;
            var ranked = entries.OrderByDescending(e => e.Score).ThenBy(e => e.Name).Take(constant.MaxPlayersOnLeaderboard).ToList();
            var index = ranked.FindIndex(e => e.Id == _state.Player.Id);
            return new LeaderboardDataCommon
            {
                Rank = index + 1,
                Top = ranked.Take(constant.TopPlayersAmount).ToArray(),
                SurroundingEntries = index < constant.TopPlayersAmount
                    ? new LeaderboardEntryCommon[0]
                    : ranked.Skip(index - constant.ShowAroundPlayerAmount).Take(2 * constant.ShowAroundPlayerAmount + 1).ToArray(),
            };
        }
    }
}
