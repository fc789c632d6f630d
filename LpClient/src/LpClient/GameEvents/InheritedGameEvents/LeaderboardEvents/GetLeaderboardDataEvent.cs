/*
 * Base class with a single public callback for a flag and leaderboard data.
 */
using CommonData.EntityCommons;
using System;

namespace LpClient.GameEvents.InheritedGameEvents.LeaderboardEvents
{
    public class GetLeaderboardDataEvent : GameEvent
    {
        public Action<bool, LeaderboardDataCommon> CallBack;
    }
}
