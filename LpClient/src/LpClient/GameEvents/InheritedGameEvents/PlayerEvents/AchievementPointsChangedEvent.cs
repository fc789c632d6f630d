/*
 * Carries one integer score increment, assigned in the constructor and read-only afterwards.
 */
namespace LpClient.GameEvents.InheritedGameEvents.PlayerEvents
{
    public class AchievementPointsChangedEvent : GameEvent
    {
        public AchievementPointsChangedEvent(int scoreIncrement)
        {
            ScoreIncrement = scoreIncrement;
        }

        public int ScoreIncrement { get; private set; }
    }
}
