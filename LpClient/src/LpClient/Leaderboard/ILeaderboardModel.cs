/*
 * Holds global, local and alliance leaderboards, with daily variants for global and local only,
 * plus friend entries as a plain array. SetPlayerScore takes both a total and a daily score for
 * one player.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.Leaderboard
{
	public interface ILeaderboardModel
	{
		LeaderboardDataCommon GlobalBoard { get; set; }
		LeaderboardDataCommon GlobalDailyBoard { get; set; }
		LeaderboardDataCommon LocalBoard { get; set; }
		LeaderboardDataCommon LocalDailyBoard { get; set; }
		LeaderboardDataCommon AllianceBoard { get; set; }
		LeaderboardEntryCommon[] FriendBoardEntries { get; set; }
		void SetPlayerScore(Guid playerId, int score, int dailyScore);
	}
}
