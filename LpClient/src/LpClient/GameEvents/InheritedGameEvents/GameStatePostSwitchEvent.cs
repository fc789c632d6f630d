/*
 * Records the source, target and current game state in public fields; the constructor assigns all
 * three, and the fields match those of GameStatePreSwitchEvent one for one, so handlers can read
 * both events alike.
 */
using LpClient.GameState;

namespace LpClient.GameEvents.InheritedGameEvents
{
    /// <summary>
    /// Triggered after the GameStateManager switches a state
    /// </summary>
    public class GameStatePostSwitchEvent : GameEvent
    {
        public GameState.GameState FromState;

        public GameState.GameState ToState;

        public GameState.GameState CurrentState;

        public GameStatePostSwitchEvent(GameState.GameState fromState, GameState.GameState toState, GameState.GameState currentState)
        {
            FromState = fromState;
            ToState = toState;
            CurrentState = currentState;
        }
    }
}
