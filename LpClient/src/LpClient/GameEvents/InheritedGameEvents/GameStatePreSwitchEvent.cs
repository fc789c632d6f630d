/*
 * Holds the source, target and current game state in public fields assigned by the constructor; it
 * has the same shape as the post-switch event, so the same handler logic can read either.
 */
using LpClient.GameState;

namespace LpClient.GameEvents.InheritedGameEvents
{
    /// <summary>
    /// Triggered before the GameStateManager switches a state
    /// </summary>
    public class GameStatePreSwitchEvent : GameEvent
    {
        public GameState.GameState FromState;

        public GameState.GameState ToState;

        public GameState.GameState CurrentState;

        public GameStatePreSwitchEvent(GameState.GameState fromState, GameState.GameState toState, GameState.GameState currentState)
        {
            FromState = fromState;
            ToState = toState;
            CurrentState = currentState;
        }
    }
}
