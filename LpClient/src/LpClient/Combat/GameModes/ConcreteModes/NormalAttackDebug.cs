/*
 * Debug attack mode that takes its configuration from local data and lets the attack be set up
 * from a debug UI instead of server data. Load completes when the configuration loader reports its
 * config as loaded. StartGame shows the debug UI, loads the chosen start data's buildings, and
 * then applies the start data and shows the normal combat UI. Ending shows a restart screen
 * instead of the normal end flow.
 */
using System;
using Combat;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.UI;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class NormalAttackDebug : NormalAttackBase
    {
        public override GameMode GameMode { get { return GameMode.NormalAttackDebugWithUi; } }

        protected override void InitializeInternal()
        {
            // Test setup runs before the base initialization caches the UI manager and target
            // type.
            CombatTest.InitializeForTest();
            base.InitializeInternal();
        }

        public override void Load(Action action)
        {
            // The handler is subscribed before the load starts, so a load that finishes during
            // LoadCustomConfig still calls action.
            ConfigurationLoader.Instance.OnConfigLoaded += (s) =>
            {
                action();
            };

            ConfigurationLoader.Instance.UseLocalConfig = true;
            ConfigurationLoader.Instance.LoadCustomConfig();
        }

        public override void StartGame()
        {
            Vcr.StartRecording();

            CombatUiManager.ShowCombatDebugUi((playerAttackStartCommon) =>
            {
                BuildingManager.instance.LoadBuildings(playerAttackStartCommon.BuildingCommons, () =>
                {
                    // The start data is applied only after its buildings have finished loading.
                    HandlePlayerAttackStartLoaded(playerAttackStartCommon);
                    CombatUiManager.ShowCombatUi();
                });
            });
        }

        /// <summary>
        /// Replaces the whole player end flow: no reward, no events and no state switch, only the
        /// restart UI.
        /// </summary>
        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {
            CombatUiManager.ShowDebugRestartUi();
        }
    }
}
