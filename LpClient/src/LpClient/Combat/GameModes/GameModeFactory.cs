/*
 * Turns a GameMode value into a new mode object. Each call builds a fresh instance, so the factory
 * carries no state from one battle to the next.
 */
using System;
using Combat;
using LpClient.Combat.GameModes.ConcreteModes;

namespace LpClient.Combat.GameModes
{
    /// <summary>
    /// Maps each GameMode to a new mode object; an unlisted mode throws.
    /// </summary>
    public class GameModeFactory
    {
        public GameModeBase CreateGameMode(GameMode mode)
        {
            // A GameMode value with no case here reaches default and throws
            // NotImplementedException. A new mode therefore needs its own case before it can be
            // created.
            switch (mode)
            {
                case GameMode.NormalAttack:
                    return new NormalAttack();
                // NormalAttackDebugWithUi maps to the NormalAttackDebug class, so the enum name
                // and the class name differ.
                case GameMode.NormalAttackDebugWithUi:
                    return new NormalAttackDebug();
                case GameMode.AllianceAttack:
                    return new AllianceAttack();
                case GameMode.AllianceAttackDebug:
                    return new AllianceAttackDebug();
                case GameMode.Replay:
                    return new Replay();
                case GameMode.ReplayLocalDebug:
                    return new ReplayLocalDebug();
                case GameMode.ReplayRemoteDebug:
                    return new ReplayRemoteDebug();
                case GameMode.TutorialFirstOverseer:
                    return new TutorialFirstOverseer();
                case GameMode.TutorialSecondOverseer:
                    return new TutorialSecondOverseer();
                // Event is qualified with ConcreteModes so that it names the mode class
                // explicitly.
                case GameMode.Event:
                    return new ConcreteModes.Event();
                case GameMode.EventTutorial:
                    return new EventTutorial();
                default:
                    throw new NotImplementedException("Not implemented: " + mode);
            }
        }
    }
}
