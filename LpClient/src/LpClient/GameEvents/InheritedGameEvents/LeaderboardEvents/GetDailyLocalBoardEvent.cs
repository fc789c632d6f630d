/*
 * Adds nothing to GetLeaderboardDataEvent; it uses that class's inherited data callback.
 */
namespace LpClient.GameEvents.InheritedGameEvents.LeaderboardEvents
{
    public class GetDailyLocalBoardEvent : GetLeaderboardDataEvent
    {

    }
}
