/*
 * Prepares the view of another player's base and starts an attack on it. Initialize queues
 * requests on the shared request aggregator. For a player of the own alliance it fetches the
 * player and the buildings separately; otherwise it sends one scout request. Each callback fills
 * Player and Buildings and then reports completion under its own subcode. StartAttack checks
 * whether the level gap still yields rewards and asks for confirmation through a popup when it
 * does not. Proceed then pays the attack cost, asks the server to start the attack, loads the
 * returned buildings and switches the game into the Attack state.
 */
using System;
using Common;
using Common.ClientRequests.Player;
using Common.Constants;
using Common.Enum;
using Common.Localization;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Objects;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.Player;
using LpClient.RequestAggregator;
using LpClient.AllianceStation;
using LpClient.Tutorial;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using LpClient.GameSystems.Campaign;
using Combat;
using Combat.Network.Requests;

namespace LpClient.ViewState
{
    public class PlayerViewState : ViewStateBase
    {
        private readonly Guid _targetId;
        /// <summary>
        /// Chooses the loading path in Initialize; when true, scouting and the squad buttons are
        /// both skipped.
        /// </summary>
        private readonly bool _isOwnAlliance;

        private readonly RequestAggregator.RequestAggregator _requestAggregator;

        /// <summary>
        /// Passed unchanged to the server in StartPlayerAttackRequest; nothing else here reads it.
        /// </summary>
        private readonly bool _isLastPlayerTarget;

        public PlayerViewState(
            RequestAggregator.RequestAggregator requestAggregator,
            Guid targetId,
            bool isOwnAlliance,
            bool isLastPlayerTarget,
            OwnBuildingManager ownBuildingManager,
            ViewSquadButtonManager viewSquadButtonManager,
            OwnPlayerManager ownPlayerManager,
            UnitTrainedManager unitTrainedManager)
            : base(ownBuildingManager, ownPlayerManager, viewSquadButtonManager, unitTrainedManager)
        {
            _requestAggregator = requestAggregator;

            _targetId = targetId;
            _isOwnAlliance = isOwnAlliance;
            _isLastPlayerTarget = isLastPlayerTarget;
        }

        public override void Initialize()
        {
            if (_isOwnAlliance)
            {
                HandleOwnAlliancePlayerLoading();
            }
            else
            {
                HandleOtherPlayerLoading();

                // Only this branch shows the squad buttons, so a player of the own alliance is
                // viewed without them.
                ShowSquadButtons();
            }
        }

        private void HandleOwnAlliancePlayerLoading()
        {
            // Each of the two requests reports completion under its own subcode, GetPlayer or
            // GetBuildings, so the aggregator can tell which of them has answered.
            var getPlayerRequest = new GetPlayerRequest(
                _targetId,
                (resultCode, player) =>
                {
                    Player = player;
                    _requestAggregator.Completed(Common.NetworkCodes.MessageSubCode.GetPlayer);
                });

            var getBuildingsRequest = new GetBuildingsRequest(
                _targetId,
                (s, buildings) =>
                {
                    Buildings = buildings;
                    _requestAggregator.Completed(Common.NetworkCodes.MessageSubCode.GetBuildings);
                });

            _requestAggregator.Add(getPlayerRequest);
            _requestAggregator.Add(getBuildingsRequest);
        }

        private void HandleOtherPlayerLoading()
        {
            MetricsWrapper.LogMetrics("scout:target:" + AttackType.Player);

            var currentScoutExpendedDrone = ClientCache.CurrentScoutExpendedDrone;
            // The drone value is read from the cache when the request is built, not when the
            // answer arrives. One answer carries both the buildings and the player, so a single
            // completion under ScoutPlayer covers both.
            var scoutPlayerRequest = new ScoutPlayerRequest(_targetId, false, currentScoutExpendedDrone, (s, scoutPlayerResultCommon) =>
            {
                Buildings = scoutPlayerResultCommon.Buildings;
                Player = scoutPlayerResultCommon.Player;
                _requestAggregator.Completed(MessageSubCode.ScoutPlayer);
            });

            _requestAggregator.Add(scoutPlayerRequest);
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            var userLevel = ClientCache.OwnPlayer.Level;
            var targetLevel = ClientCache.AttackCache.GalaxyObject.Level;
            // Positive when the target is above the own level: a target at level 12 and an own
            // level of 10 give 2.
            var levelDifference = targetLevel - userLevel;
            var isCampaignTarget = CampaignCache.IsCampaignTarget(ClientCache.AttackCache.GalaxyObject);

            // A campaign target always goes ahead, even when the level gap yields no rewards.
            if (new PlayerLevelLogic().CheckIfYieldsRewards(AttackType.Player, levelDifference) || isCampaignTarget)
            {
                Proceed(levelDifference, onAttackStartDecided);
            }
            else
            {
                var popupContentLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.AttackNoProgress);
                var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(popupContentLocalizationData.Title, popupContentLocalizationData.Content, popupContentLocalizationData.Button1Text, popupContentLocalizationData.Button2Text);

                // Only the accept button is wired here, so declining leaves the attack unstarted
                // and onAttackStartDecided is never called.
                popup.AcceptButton.onClick.Add(new EventDelegate(() =>
                {
                    Proceed(levelDifference, onAttackStartDecided);
                }));
            }
        }

        private void Proceed(int levelDifference, Action onAttackStartDecided)
        {
            // This view always sends false for the friend duel flag.
            bool isFriendDuel = false;

            if (CheckUnits())
            {
                // The attack goes ahead only after CheckUnits passes and the cost is paid. The
                // callback receives the resources and gems spent, and the gems are forwarded to
                // the server.
                OwnPlayerManager.CheckAndReduceResources(AttackCost, (resources, gems) =>
                {
                    onAttackStartDecided();
                    // The current state is deactivated and AttackPreStartEvent is fired before the
                    // start request is sent; the switch into Attack waits for the server's answer.
                    GameStateManager.Instance.DeactivateCurrentState(GameState.GameState.Attack);
                    Events.Fire(new AttackPreStartEvent(AttackType.Player));
                    MessageHandler.Instance.SendOperation(new StartPlayerAttackRequest(_targetId, isFriendDuel, _isLastPlayerTarget, gems, (errorCode, playerAttackStartCommon) =>
                    {
                        MetricsWrapper.LogMetrics("attack:start:" + AttackType.Player);
                        // The cache and the game mode are set only once the returned buildings
                        // have loaded. This way the attack start event and the Attack state find
                        // the server's attack id already in place.
                        BuildingManager.instance.LoadBuildings(playerAttackStartCommon.BuildingCommons, () =>
                        {
                            ClientCache.PlayerAttackStartCommon = playerAttackStartCommon;
                                
                            ClientCache.CombatGameMode = GameMode.NormalAttack;

                            var attackId = ClientCache.PlayerAttackStartCommon.AttackId;
                            const AttackType attackType = AttackType.Player;
                            var attackStartEvent = new AttackStartEvent(attackType, attackId, ClientCache.AttackCache.TargetId)
                            {
                                LevelDifference = levelDifference
                            };
                            Events.Fire(attackStartEvent);

                            GameStateManager.Instance.SwitchState(GameState.GameState.Attack, false);
                        }, true);
                    }));

                    // Runs as soon as the request has been sent, without waiting for the server's
                    // answer.
                    RecordMetrics("startAttack", gems, resources, AttackType.Player);
                });
            }
        }
    }
}
