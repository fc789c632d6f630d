/*
 * Base for replay modes. Load gets the replay and its configuration, reusing them from the client
 * cache when the cached replay belongs to the last attack's battle and otherwise downloading them
 * through the replay loader, and then calls the action. StartGame saves the active configuration
 * and passes the replay to HandleReplayLoaded. That method primes the Vcr with the recorded state
 * and inputs, subscribes one start handler chosen by the replay's attack type and starts loading;
 * the handler loads the buildings, hides the loading screen and starts the attack. Ending restores
 * the game configuration.
 */
using System;
using Combat;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Network;
using LpClient.Network.Tests;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes
{
    /// <summary>
    /// The base for every replay
    /// </summary>
    public abstract class ReplayBase : AttackBase
    {
        protected ReplayLoader ReplayLoader;
        private float _lastTimeStamp;
        protected ReplayCommon Replay;
        protected CombatUiManager CombatUiManager;
        /// <summary>
        /// The completion callback from Load; the config-loaded handler calls this field rather
        /// than the parameter.
        /// </summary>
        protected Action Action;

        protected ReplayBase()
        {
        }

        protected override void InitializeInternal()
        {
            ReplayLoader = ReplayLoader.Instance;
            CombatUiManager = SingletonMonoBehaviourSimple<CombatUiManager>.Instance;
        }

        /// <summary>
        /// Loads the replay 
        /// </summary>
        /// <param name="action">The function called when done loading</param>
        public override void Load(Action action)
        {
            // If the cached replay is of the battle asked for (the last attack's), the cached config
            // is reused and nothing is downloaded.
            ReplayCommon replayCommon = ClientCache.LastReplayCommon;

            Guid battleId = ClientCache.LastAttackCommon.BattleId;
            Action = action;
            
            // Reuse needs both a cached replay and a matching battle id; an id that differs from
            // the last attack's battle triggers a fresh download.
            if (replayCommon != null && replayCommon.BattleId == battleId)
            {
                Replay = replayCommon;
                Conf.SetConfiguration(ClientCache.LastReplayConfig);
                // In the cached branch, action is called before Load returns.
                action();
            }
            else
            {
                ReplayLoader.Instance.StartLoad(ClientCache.LastAttackCommon.AttackerId, ClientCache.LastAttackCommon.BattleId, (replay) =>
                {
                    CombatLog.Debug("Replay loaded, starting to load config");
                    // The current battle id is set to this battle.
                    ClientCache.CurrentBattleId = ClientCache.LastAttackCommon.BattleId;
                    Replay = replay;
                    ConfigurationLoader.Instance.StartLoad(replay.ConfigUrl);
                    // The handler runs once: the loader outlives the attack, and a handler left on it
                    // would call this ended attack's action at a later replay's load.
                    ConfigurationLoader.ConfigurationLoaderEvent onConfigLoaded = null;
                    onConfigLoaded = (s) =>
                    {
                        ConfigurationLoader.Instance.OnConfigLoaded -= onConfigLoaded;
                        Action();
                    };
                    ConfigurationLoader.Instance.OnConfigLoaded += onConfigLoaded;
                });
            }
        }

        public override void StartGame()
        {
            CombatLog.Debug("Config loaded, Starting replay");
            // Saved so a later Load of the same battle can restore it through SetConfiguration
            // instead of downloading.
            ClientCache.LastReplayConfig = Conf.Instance;
            HandleReplayLoaded(Replay);
        }

        public override void DisplayUi()
        {
            CombatUiManager.ShowReplayUi();
        }

        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {
            // The replay's configuration was swapped in during loading; ending puts the game
            // configuration back before offering a restart.
            Conf.SetConfiguration(ClientCache.GameConfig);
            CombatUiManager.ShowRestartUi();
        }

        protected void HandleReplayLoaded(ReplayCommon replay)
        {
            // Cached so that the next Load of this battle skips the download.
            ClientCache.LastReplayCommon = replay;

            Vcr.InitializeReplay(replay.InitialState, replay.Inputs);
            // Each attack type listens on its own Vcr start event; an unknown value throws before
            // StartLoading, so nothing loads.
            AttackType type = (AttackType)replay.AttackType;
            switch (type)
            {
                case AttackType.Player:
                    Vcr.OnAttackStartLoaded += (attackStart) =>
                    {
                        BuildingManager.instance.LoadBuildings(attackStart.BuildingCommons, () =>
                        {
                            // The loading screen is hidden only once the buildings are in place,
                            // just before the attack starts.
                            GameStateManager.Instance.ToggleLoading(false);
                            HandlePlayerAttackStartLoaded(attackStart);
                        });
                    };
                    break;
                case AttackType.Bots:
                    Vcr.OnAiAttackStartLoaded += (attackStart) =>
                    {
                        // Bot and event layouts are rebuilt locally from ids, while player and
                        // alliance start data carry their own buildings.
                        var bos = LayoutLoader.LoadBotsBuildings(attackStart.LayoutId);

                        BuildingManager.instance.LoadBuildings(bos, () =>
                        {
                            GameStateManager.Instance.ToggleLoading(false);
                            HandleAiAttackStartLoaded(attackStart);
                        });
                    };
                    break;
                case AttackType.Alliance:
                    Vcr.OnAllianceAttackStartLoaded += (attackStart) =>
                    {
                        BuildingManager.instance.LoadBuildings(attackStart.StationBuildings, () =>
                        {
                            GameStateManager.Instance.ToggleLoading(false);
                            HandleAllianceAttackStartLoaded(attackStart);
                        });
                    };
                    break;
                case AttackType.Event:
                    Vcr.OnEventAttackStartLoaded += (attackStart) =>
                    {
                        var bos = LayoutLoader.LoadEventBuildings(attackStart.EventSubType, attackStart.ContentId);

                        BuildingManager.instance.LoadBuildings(bos, () =>
                        {
                            GameStateManager.Instance.ToggleLoading(false);
                            HandleEventAttackStartLoaded(attackStart);
                        });
                    };
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Loading starts only after the matching handler has been subscribed.
            Vcr.StartLoading(type);
        }

        /// <summary>
        /// Player-only start handler with the same steps as the Player case above, for modes that
        /// subscribe it directly to the Vcr.
        /// </summary>
        protected void HandleAttackStartLoaded2(PlayerAttackStartCommon attackStart)
        {
            BuildingManager.instance.LoadBuildings(attackStart.BuildingCommons, () =>
            {
                GameStateManager.Instance.ToggleLoading(false);
                HandlePlayerAttackStartLoaded(attackStart);
            });
        }
    }
}
