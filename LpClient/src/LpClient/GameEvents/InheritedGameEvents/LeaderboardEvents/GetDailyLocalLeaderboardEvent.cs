/*
 * Carries one public callback for a flag and leaderboard data, with no constructor arguments.
 */
namespace LpClient.GameEvents.InheritedGameEvents.LeaderboardEvents
{
    using System;

    using CommonData.EntityCommons;

    public class GetDailyLocalLeaderboardEvent : GameEvent
    {
        public Action<bool, LeaderboardDataCommon> CallBack;
    }
}
