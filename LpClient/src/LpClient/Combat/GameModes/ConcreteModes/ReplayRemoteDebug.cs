/*
 * Debug replay mode that fetches one specific replay from the server. Load logs in with the device
 * id, requests the replay for a fixed player id and attack id, stores it in Replay and loads the
 * configuration URL recorded with it. The caller's action runs when the configuration loader
 * reports loaded, after which ReplayBase.StartGame plays the replay back.
 */
using System;
using Combat;
using Common;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeterministicSimulation;
using LpClient.GameSystems;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class ReplayRemoteDebug : ReplayBase
    {
        public override GameMode GameMode { get { return GameMode.ReplayRemoteDebug; } }

        public override void Load(Action action)
        {
            // Kept in the base field as well as captured by the lambda below.
            Action = action;

            Guid playerId = new Guid("1f431072-08c2-402c-86a2-4b5b3f3f0cf6");
            Guid attackId = new Guid("118ea962-490c-4139-93ac-5e5425f7c32e");

            CombatTest.InitializeForTest();

            CombatLogin.Instance.Login(Device.UID, () =>
            {
                ReplayLoader.Instance.StartLoad(playerId, attackId, (replayCommon) =>
                {
                    // A null replay ends the chain here: action is never called, so the load never
                    // completes.
                    if (replayCommon != null)
                    {
                        this.Replay = replayCommon;
                        ConfigurationLoader.Instance.LoadCustomConfig(replayCommon.ConfigUrl);
                        ConfigurationLoader.Instance.OnConfigLoaded += (success) =>
                        {
                            action();
                        };
                    }
                });
            });
        }
    }
}
