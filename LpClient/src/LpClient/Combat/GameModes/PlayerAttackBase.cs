/*
 * Shared behavior for player-driven attacks. InitializeInternal caches the UI manager, the
 * target's galaxy object type and, for bot targets, whether the target is an overseer. DisplayUi,
 * the end event and the end flow all branch on these cached values, so InitializeInternal must run
 * first. At the end, the reward is computed locally from the cached attack data, credited to the
 * player and shown with the dead units. The end UI then picks the follow-up game state, and
 * campaign targets raise a win or a lost event.
 */
using System;
using Combat;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.GameSystems.Campaign;
using LpClient.LootDelivery;
using LpClient.Network;
using LpClient.Network.Tests;
using LpClient.Utility.Generic;
using Common;
using Common.Constants;
using Common.Constants.Campaign;
using Common.ExtensionMethods;
using LpClient.Metrics;

namespace LpClient.Combat.GameModes
{
    /// <summary>
    /// The base for every player attack
    /// </summary>
    public abstract class PlayerAttackBase : AttackBase
    {
        protected CombatUiManager CombatUiManager;
        /// <summary>
        /// Read once in InitializeInternal; later changes to the attack cache are not seen by this
        /// instance.
        /// </summary>
        private GalaxyObjectType _galaxyObjectType;
        /// <summary>
        /// Set only for Bots targets, so it stays false for every other target type.
        /// </summary>
        private bool _isOverseer;

        protected PlayerAttackBase()
        {
        }

        protected override void InitializeInternal()
        {
            CombatUiManager = SingletonMonoBehaviourSimple<CombatUiManager>.Instance;

            _galaxyObjectType = ClientCache.AttackCache.CurrentGalaxyObjectType;
            if (_galaxyObjectType == GalaxyObjectType.Bots)
            {
                _isOverseer = CampaignCache.IsOverseer(ClientCache.AttackCache.GalaxyObject);
                CombatLog.Debug("Is overseer: " + _isOverseer);
            }
        }

        public override void DisplayUi()
        {
            CombatUiManager.ShowCombatUi();
            if (_isOverseer)
            {
                OverseerTargetConstant targetLayout = CampaignCache.CurrentCampaignStepConstant.OverseerTarget;
                // The retreat button is hidden only on overseer steps whose target constant asks
                // for it.
                if (targetLayout.HideRetreat)
                {
                    CombatUiManager.HideRetreatButton();
                }
            }
        }

        protected override void DoAttackEndEvent(AttackResultCause attackResultCause, bool won)
        {
            // GetReward never returns null, and a lost attack gives an empty group. AttackDuration
            // truncates the timer to an int, so 93.7 becomes 93.
            ResourceGroupCommon reward = GetReward(won);
            AttackSceneEndEvent endEvent = new AttackSceneEndEvent()
            {
                Reward = reward,
                DidAttackerWin = won,
                GameMode = GameMode,
                TotalCommandCount = ProgressCounter.TotalCommandCount,
                AttackResultCause = attackResultCause,
                AttackDuration = (int) CombatTimerManager.AttackTimer.Timer,
                LevelDifference = ClientCache.AttackCache.LevelDifference,
                AttackType = ClientCache.AttackCache.CurrentAttackType,
                MainLevel = ProgressCounter.MainLevel
            };

            // Layout ids are added only for bot targets: overseers take the current campaign
            // step's layout, and other bots take the layout looked up by target id.
            if (_galaxyObjectType == GalaxyObjectType.Bots)
            {
                if (_isOverseer)
                {
                    int campaignStepId = CampaignCache.CurrentCampaignStepConstant.StepId;
                    OverseerTargetConstant campaignLayout = CampaignCache.CurrentCampaignStepConstant.OverseerTarget;
                    string humanLayoutId = campaignLayout.Layout.HumanId;

                    endEvent.OverseerStepId = campaignStepId;
                    endEvent.LayoutHumanId = humanLayoutId;
                }
                else
                {
                    NewGalaxyObjectCommon target = ClientCache.AttackCache.GalaxyObject;
                    BotsLayoutConstant botsLayout = Singleton<BotsLayoutManager>.Instance.GetBotsLayout(target.TargetId);
                    endEvent.LayoutHumanId = botsLayout.Layout.HumanId;
                }

                endEvent.IsOverseer = _isOverseer;
            }

            GameEvents.Events.Fire(endEvent);
        }

        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {   
            // A cancelled attack skips the reward, the end UI and the events, and returns straight
            // to the galaxy map.
            if (attackResultCause == AttackResultCause.Cancelled)
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
                return;
            }
            
            // These handlers run later, when the player picks an option on the end UI; each call
            // adds another subscription.
            CombatUiManager.OnMoveToView += () =>
            {
                if (_galaxyObjectType == GalaxyObjectType.Bots)
                {
                    // For bot targets the drone is spent by coordinate, for others by target id;
                    // in both cases HandleScoutCallBack chooses between the view state and the
                    // build state.
                    ClientCache.OwnScoutedObjects.TryExpendDroneOnBots(
                        ClientCache.CurrentSelectedGalaxyObjectCoordinate,
                        HandleScoutCallBack);
                }
                else
                {
                    ClientCache.OwnScoutedObjects.TryExpendDroneOnIdTarget(
                        ClientCache.AttackCache.TargetId,
                        HandleScoutCallBack);
                }
            };

            CombatUiManager.OnMoveToBuild += () =>
            {
                ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon()
                {
                    TargetId = ClientCache.OwnPlayer.Id,
                    Type = (byte) GalaxyObjectType.Player
                };

                GameStateManager.Instance.SwitchState(GameState.GameState.Build, true);
            };

            // Computed again the same way as in DoAttackEndEvent, so the shown reward and the
            // event reward match.
            ResourceGroupCommon reward = GetReward(won);

            UnitCommon[] units = ProgressCounter.GetDeadUnits();

            // Have to remove the dead ones on client
            UnitTrainedManager.Instance.RemoveDeadUnits(units);
            // The reward shown is credited to the local player right away, without waiting for the
            // server.
            CombatUiManager.ShowEndUi(won, units, reward);
            ClientCache.OwnPlayer.GainResource(reward);

            // Validation runs after the dead units have been removed and the reward has been
            // applied locally.
            ClientServerValidator.Instance.ValidateManually(Common.NetworkCodes.MessageSubCode.EndBattle);

            Guid targetId = ClientCache.AttackCache.TargetId;
            // Only alliance, normal and second-overseer tutorial modes do extra bookkeeping; every
            // other mode passes through the switch unchanged.
            switch (GameMode)
            {
                case GameMode.AllianceAttack:
                    // Only a won alliance attack marks the raid on the target as completed.
                    if (won)
                    {
                        ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache
                            .MarkAttackerRaidCompleted(targetId);
                    }
                    break;
                case GameMode.NormalAttack:
                case GameMode.TutorialSecondOverseer:
                    NewGalaxyObjectCommon attackedPlayerOrBot = ClientCache.CurrentSelectedNewGalaxyObjectCommon;
                    GalaxyPositionData coordinate = ClientCache.CurrentSelectedGalaxyObjectCoordinate;
                    // Campaign events fire only when the selected target is a campaign target, as
                    // a win or a lost event depending on the result.
                    if (CampaignCache.IsCampaignTarget(attackedPlayerOrBot))
                    {
                        if (won)
                        {
                            GameEvents.Events.Fire(new CampaignWinEvent()
                            {
                                LastTarget = attackedPlayerOrBot,
                                LastTargetCoordinate = coordinate
                            });
                        }
                        else
                        {
                            GameEvents.Events.Fire(new CampaignLostEvent()
                            {
                                LastTarget = attackedPlayerOrBot,
                                LastTargetCoordinate = coordinate
                            });
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// A successful drone spend opens the view state. Otherwise, the selection is reset to the
        /// player's own planet and the build state opens, as OnMoveToBuild does.
        /// </summary>
        private static void HandleScoutCallBack(bool success)
        {
            if (success)
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.View, true);
            }
            else
            {
                ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon()
                {
                    TargetId = ClientCache.OwnPlayer.Id,
                    Type = (byte) GalaxyObjectType.Player
                };
                GameStateManager.Instance.SwitchState(GameState.GameState.Build, true);
            }
        }

        /// <summary>
        /// Turns the solved constant into a common group. If solving yields null, an error is
        /// logged and an empty group is returned, so callers never get null.
        /// </summary>
        private ResourceGroupCommon GetReward(bool won)
        {
            ResourceGroupCommon reward = null;
            
            ResourceGroupConstant resourceConstant = SolveResources(won);
            if (resourceConstant != null)
            {
                reward = resourceConstant.ToResourceGroupCommon();
            }
            else
            {
                CombatLog.Error("Could not solve resource rewards");
            }
            
            if (reward == null)
            {
                reward = new ResourceGroupCommon();
            }

            return reward;
        }

        /// <summary>
        /// A loss gives an empty group. Overseer bot targets also get an empty group, other bots
        /// get loot computed from their layout and the player's own planet level, and player
        /// targets use the cached victory loot.
        /// </summary>
        private ResourceGroupConstant SolveResources(bool attackerWon)
        {
            ResourceGroupConstant loot = new ResourceGroupConstant();

            if (!attackerWon)
            {
                return loot;
            }

            if (ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Bots)
            {
                // the commander doesn't have an asset, so for him the battle is finished here
                bool isCommander = ClientCache.AttackCache.GalaxyObjectSubType == (int) Common.Enum.BotsObjectType.Overseer;
                if (isCommander == false)
                {
                    BotsLayoutConstant botsLayout = Singleton<BotsLayoutManager>.Instance.GetBotsLayout(ClientCache.AttackCache.TargetId);
                    loot = LootCalculator.GetTotalLootFromBots(botsLayout, ClientCache.OwnBuildingCommonPlanet.Level);
                    CombatLog.Debug("Bots reward " + loot + " bots layout " + botsLayout.Layout.Id + " planet level " + ClientCache.OwnBuildingCommonPlanet.Level);
                }
            }
            else
            {
                loot = ClientCache.CurrentVictoryLoot;
            }

            return loot;
        }
    }
}
