/*
 * Runs the base-building tutorials. ExecuteTutorial activates the manager that matches the next
 * checkpoint, then, once a player exists, subscribes to construction and player-info events. Those
 * handlers mark build checkpoints and call TryStartTutorial again, so gated steps can start
 * mid-session without re-entering the scene. OnDestroy removes the subscriptions.
 */
using CommonData.EntityCommons;
using Common.Tutorial;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameState;
using LpClient.Utility.Generic;
using Common.Enum;
using LpClient.Audio;
using LpClient.Tutorial.PopupSystem;

namespace LpClient.Tutorial.TutorialChecker
{
    public class BuildStateTutorialChecker : AbstractTutorialChecker
    {
        /// <summary>
        /// Inspector-assigned managers, one per case below; a null field makes its case start
        /// nothing, since ActivateTutorial skips null.
        /// </summary>
        public GenericTutorialManager Prologue;
        public GenericTutorialManager BotsTakingOver;
        public GenericTutorialManager SettleIn;
        public GenericTutorialManager TeachBaseBuilding;
        public GenericTutorialManager CaptureLoot;
        public GenericTutorialManager DailyTaskAndRadar;
        public GenericTutorialManager SoftAdviseUpgradePlanet;
        public GenericTutorialManager SoftClaimCaptureLoot;
        public GenericTutorialManager SoftAdviseBuildLab;
        public GenericTutorialManager SoftAdviseUpgradeUnit;

        protected override void ExecuteTutorial()
        {
            if (NextCheckpoint.HasValue)
            {
                // Checkpoints not listed here, such as those the galaxy map checker handles, leave
                // this checker idle.
                switch (NextCheckpoint.Value)
                {
                    case TutorialCheckpoint.ShowedOriginalPlanet:
                        ActivateTutorial(Prologue);
                        break;
                    case TutorialCheckpoint.BotsTookOver:
                        ActivateTutorial(BotsTakingOver);
                        break;
                    case TutorialCheckpoint.SettledOnNewPlanet:
                        ActivateTutorial(SettleIn);
                        break;
                    case TutorialCheckpoint.TaughtBaseBuilding:
                        ActivateTutorial(TeachBaseBuilding);
                        break;
                    case TutorialCheckpoint.BackFromTutorialAttackAndSeenLootship:
                        ActivateTutorial(CaptureLoot);
                        break;
                    case TutorialCheckpoint.IntroducedToDailyTaskAndStartedBuildingRadar:
                        ActivateTutorial(DailyTaskAndRadar);
                        break;
                    case TutorialCheckpoint.AdvisedToUpgradePlanet:
                        ActivateTutorial(SoftAdviseUpgradePlanet);
                        break;
                    case TutorialCheckpoint.ClaimedCaptureLoot:
                        ActivateTutorial(SoftClaimCaptureLoot);
                        break;
                    case TutorialCheckpoint.AdvisedToBuildLab:
                        ActivateTutorial(SoftAdviseBuildLab);
                        break;
                    case TutorialCheckpoint.AdvisedToUpgradeUnit:
                        ActivateTutorial(SoftAdviseUpgradeUnit);
                        break;
                }
            }
            // Runs whether or not a tutorial started, so the listeners are in place for later
            // gates.
            TryRegisterTutorialListener();
        }

        private void TryRegisterTutorialListener()
        {
            if (ClientCache.IsPlayerCreated)
            {
                Events.AddListener<PlayerBuildingFinishedConstructionEvent>(HandleConstructionFinishedEvent);
                Events.AddListener<PlayerInfoChangeEvent>(HandlePlayerInfoChangeEvent);
            }
        }

        /// <summary>
        /// Removal is unconditional, also when the listeners were never added.
        /// </summary>
        private void OnDestroy()
        {
            Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(HandleConstructionFinishedEvent);
            Events.RemoveListener<PlayerInfoChangeEvent>(HandlePlayerInfoChangeEvent);
        }

        /// <summary>
        /// Level 3 mirrors the gate on AdvisedToUpgradePlanet in CheckpointManager, so reaching it
        /// while in the Build state can start that step at once; other players' changes and other
        /// states are ignored.
        /// </summary>
        private void HandlePlayerInfoChangeEvent(PlayerInfoChangeEvent e)
        {
            if (e.IsOwnPlayer && ClientCache.OwnPlayer != null && ClientCache.OwnPlayer.Level >= 3)
            {
                if (GameStateManager.Instance != null && GameStateManager.Instance.CurrentState() == GameState.GameState.Build)
                {
                    TryStartTutorial();
                }
            }
        }

        private void HandleConstructionFinishedEvent(PlayerBuildingFinishedConstructionEvent e)
        {
            if (BuildingManager.instance != null)
            {
                var buildingCommon = e.Building;
                // Only a building's first completed level counts, so upgrades to higher levels
                // mark nothing.
                if (buildingCommon.Level == 1)
                {
                    switch ((CommonData.TypeEnums.BuildingType) buildingCommon.Type)
                    {
                        case CommonData.TypeEnums.BuildingType.Radar:
                            // Radar only records progress; the event tutorial it unlocks is
                            // started by the map checker on its next run.
                            ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.RadarIsBuilt);
                            break;
                        case CommonData.TypeEnums.BuildingType.Lab:
                            // For the lab, TryStartTutorial is passed as onDone so the next check
                            // runs after the mark lands, server reply included, letting
                            // AdvisedToUpgradeUnit start.
                            ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.LabIsBuilt, TryStartTutorial);
                            break;
                        case CommonData.TypeEnums.BuildingType.Shield:
                            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Build)
                            {
                                // Shield completion only shows a first-time helper line, and only
                                // in the Build state; no checkpoint changes.
                                Sini.Instance.ShowFirstTimeMessage(SiniHelp.ShieldBuilt, SoundName.CharacterVoice_Random, false);
                            }
                            break;
                    }
                }
            }
        }
    }
}
