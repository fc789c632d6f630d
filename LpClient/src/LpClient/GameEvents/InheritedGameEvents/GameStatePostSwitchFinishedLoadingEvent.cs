using LpClient.GameState;

namespace LpClient.GameEvents.InheritedGameEvents
{
    /// <summary>
    /// Triggered after a game state was switched forward and has finished loading or
    /// after a game state is switched back and the new game state wants to display the GameCanvas
    /// </summary>
    public class GameStatePostSwitchFinishedLoadingEvent : GameEvent
    {
        /// <summary>
        /// Carries the same three states as the pre and post switch events.
        /// </summary>
        public GameState.GameState FromState;

        public GameState.GameState ToState;

        public GameState.GameState CurrentState;

        /// <summary>
        /// Raised later than GameStatePostSwitchEvent, once loading is done; FromState, ToState and
        /// CurrentState are each passed in separately.
        /// </summary>
        public GameStatePostSwitchFinishedLoadingEvent(GameState.GameState fromState, GameState.GameState toState, GameState.GameState currentState)
        {
            FromState = fromState;
            ToState = toState;
            CurrentState = currentState;
        }
    }
}
