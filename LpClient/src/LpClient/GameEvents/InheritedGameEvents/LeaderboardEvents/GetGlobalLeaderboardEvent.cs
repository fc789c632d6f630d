/*
 * Carries one public callback receiving a flag and leaderboard data.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.LeaderboardEvents
{
    public class GetGlobalLeaderboardEvent : GameEvent
    {
        public Action<bool, LeaderboardDataCommon> CallBack;
    }
}
