/*
 * Debug replay mode that loads its configuration from a fixed remote address and plays a replay
 * through the Vcr's debug path. StartGame prepares the test state, initializes the Vcr for debug
 * replay and subscribes HandleAttackStartLoaded2 before loading starts. Once player attack-start
 * data arrives, that handler loads its buildings and starts the attack.
 */
using System;
using Combat;
using Common.Constants;
using CommonData.TypeEnums;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Network;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class ReplayLocalDebug : ReplayBase
    {
        protected CombatTest CombatTest;
        
        public override GameMode GameMode { get { return GameMode.ReplayLocalDebug; } }

        public override void Load(Action action)
        {
            // The handler is in place before LoadCustomConfig runs, so completion during that call
            // still reaches action.
            ConfigurationLoader.Instance.OnConfigLoaded += (s) =>
            {
                action();
            };

            ConfigurationLoader.Instance.UseLocalConfig = false;
            ConfigurationLoader.Instance.UseCustomUrl = "https://configstore.example/config/config_7e42cb9659659edbb0fd50c2849397633ef0fa15.gz";
            ConfigurationLoader.Instance.LoadCustomConfig();
        }

        public override void StartGame()
        {
            CombatTest.InitializeForTest();
            
            Vcr.InitializeReplayDebug();
            // The handler must be subscribed before StartLoading, or start data loaded right away
            // would find no listener.
            Vcr.OnAttackStartLoaded += HandleAttackStartLoaded2;
            // Only the player attack type is loaded in this mode.
            Vcr.StartLoading(AttackType.Player);
        }
    }
}
