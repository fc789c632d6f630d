/*
 * Holds only a callback receiving a flag and an array of leaderboard entries.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.LeaderboardEvents
{
    public class GetAllianceLeaderBoardEvent : GameEvent
    {
        public System.Action<bool, LeaderboardEntryCommon[]> CallBack;
    }
}
