/*
 * Server replay mode that uses ReplayBase's loading and playback unchanged and only logs a metrics
 * entry once the base StartGame has set playback up.
 */
using Combat;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.UI;
using LpClient.GameState;
using LpClient.Metrics;
using LpClient.Network.Tests;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class Replay : ReplayBase
    {
        public override GameMode GameMode { get { return GameMode.Replay; } }

        public override void StartGame()
        {
            base.StartGame();
            
            MetricsWrapper.LogMetrics("attack:replay:started");
        }
    }
}
