/*
 * Scouts a bot (campaign) target and starts an AI attack on it. Initialize loads the target's
 * buildings locally from the layout, builds Player with a fresh random id, fires a campaign scout
 * event for Overseer targets, and registers a ScoutBots request whose callback only marks the
 * aggregator completed. StartAttack checks units, lets OwnPlayerManager check and deduct
 * AttackCost, and then sends the start request. The reply stores the start record, fires the start
 * event with the level gap and switches to the Attack state.
 */
using System;
using Combat;
using Combat.Network.Requests.Battle;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CampaignObjectType = Common.Enum.BotsObjectType;
using LpClient.BuildingSystem;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Player;
using LpClient.RequestAggregator;
using Assets.UnityPackages.Common.ClientRequests.Player;
using LpClient.GalaxyMap.Objects;
using LpClient.GalaxyMap.Objects.GalaxyObject;

namespace LpClient.ViewState
{
    public class BotsViewState : ViewStateBase
    {
        /// <summary>
        /// Sent as a string in StartAiAttackRequest.
        /// </summary>
        private Guid _targetId;

        private readonly RequestAggregator.RequestAggregator _requestAggregator;

        public BotsViewState(Guid targetId, RequestAggregator.RequestAggregator requestAggregator, OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager, ViewSquadButtonManager viewSquadButtonManager, UnitTrainedManager unitTrainedManager) :
            base(ownBuildingManager, ownPlayerManager, viewSquadButtonManager, unitTrainedManager)
        {
            _targetId = targetId;

            _requestAggregator = requestAggregator;
        }

        public override void Initialize()
        {
            MetricsWrapper.LogMetrics("scout:target:" + AttackType.AiAttack);

            ShowSquadButtons();
            NewGalaxyObjectCommon galaxyObject = ClientCache.AttackCache.GalaxyObject;
            // Buildings come from the local layout, not from the scout response. The ScoutBots
            // callback below ignores its return code.
            BuildingCommon[] buildings = LayoutLoaderWrapper.LoadBotsBuildingsFromCurrentSelectedGalaxyObject();

            Buildings = buildings;

            PlayerCommon player = new PlayerCommon()
            {
                Id = Guid.NewGuid(),
                Name = galaxyObject.GetName(),
                TotalXP = Common.Constants.Conf.Instance.PlayerConstant.LevelThreshold[galaxyObject.Level]
            };

            Player = player;

            // Initialize tests the subtype byte directly, while StartAttack asks
            // CampaignCache.IsOverseer.
            bool isOverseer = galaxyObject.SubType == (byte)CampaignObjectType.Overseer;

            GalaxyPositionData galaxyPos = ClientCache.CurrentSelectedGalaxyObjectCoordinate;

            bool scoutWithDrone = ClientCache.CurrentScoutExpendedDrone;
            if (isOverseer)
            {
                Events.Fire(new GameSystems.Campaign.CampaignScoutTargetEvent());
            }
            ScoutBotsRequest scoutBuildingRequest = new ScoutBotsRequest(galaxyPos, scoutWithDrone, returnCode =>
            {
                _requestAggregator.Completed(Common.NetworkCodes.MessageSubCode.ScoutBots);
            });

            _requestAggregator.Add(scoutBuildingRequest);
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            bool isOverseer = GameSystems.Campaign.CampaignCache.IsOverseer(ClientCache.AttackCache.GalaxyObject);

            if (CheckUnits())
            {
                // The callback supplies the resources and gems spent. The gems go into the start
                // request and, together with the resources, into RecordMetrics.
                OwnPlayerManager.CheckAndReduceResources(AttackCost, (resources, gems) =>
                {
                    onAttackStartDecided();

                    // The coordinate is read at callback time, not when StartAttack was entered.
                    GalaxyPositionData galaxyPos = ClientCache.CurrentSelectedGalaxyObjectCoordinate;

                    GameStateManager.Instance.DeactivateCurrentState(GameState.GameState.Attack);

                    Events.Fire(new AttackPreStartEvent(AttackType.AiAttack));

                    MessageHandler.Instance.SendOperation(new StartAiAttackRequest(galaxyPos, _targetId.ToString(), isOverseer, gems, (resultCode, attackStartCommon) =>
                    {
                        MetricsWrapper.LogMetrics("attack:start:" + AttackType.AiAttack);
                        ClientCache.AiAttackStartCommon = attackStartCommon;

                        ClientCache.CombatGameMode = GameMode.NormalAttack;

                        AttackStartEvent attackStartEventData = new AttackStartEvent(AttackType.AiAttack, ClientCache.AiAttackStartCommon.AttackId);
                        int attackerLevel = ClientCache.OwnPlayer.Level;
                        int defenderLevel = ClientCache.AttackCache.GalaxyObject.Level;
                        // Defender minus attacker, for example 12 - 10 = 2. The value is negative
                        // when the attacker has the higher level.
                        int levelDifference = defenderLevel - attackerLevel;

                        attackStartEventData.LevelDifference = levelDifference;
                        Events.Fire(attackStartEventData);

                        GameStateManager.Instance.SwitchState(GameState.GameState.Attack);
                    }));

                    // Metrics are recorded right after sending, before the server has replied.
                    RecordMetrics("startAttack", gems, resources, AttackType.AiAttack);
                });
            }
        }
    }
}
