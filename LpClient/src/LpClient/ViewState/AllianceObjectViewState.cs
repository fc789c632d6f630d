/*
 * Prepares the scout view of an alliance station or relic and starts a raid attack on it.
 * Initialize fills Player from the selected galaxy object and registers two pending items with the
 * shared request aggregator: the buildings, fetched directly for the own alliance or scouted for a
 * foreign one, and the station or relic record. Each callback marks its sub-code completed.
 * FinalizeInitialization reads _station, so it needs the station or relic callback to have run
 * first. StartAttack sends the raid start request and, only on a non-null answer, charges alliance
 * credit, stores the start record and switches the game state to Attack.
 */
using System;
using Combat;
using Combat.Network.Requests.AllianceRaid;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Alliance;
using LpClient.AllianceStation.Access;
using LpClient.BuildingSystem;
using LpClient.GalaxyMap.Objects;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.Player;
using LpClient.RequestAggregator;

namespace LpClient.ViewState
{
    public class AllianceObjectViewState : ViewStateBase
    {
        /// <summary>
        /// Identifies both the station or relic to look up and the attack target sent in
        /// StartRaidAttackRequest.
        /// </summary>
        private readonly Guid _targetId;
        private readonly Guid _allianceId;
        private readonly RequestAggregator.RequestAggregator _aggregator;
        private readonly AllianceCache _allianceCache;
        private readonly AllianceStationInteractionHandler _interactionHandler;
        private readonly bool _isRelic;
        private readonly bool _isOwnAlliance;
        private readonly Guid _raidId;
        private readonly OwnAllianceDataCache _ownAllianceData;
        private AllianceStationCommon _station;

        public AllianceObjectViewState(Guid targetId, Guid allianceId, RequestAggregator.RequestAggregator requestAggregator, OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager, bool isRelic, ViewSquadButtonManager viewSquadButtonManager, AllianceCache allianceCache, AllianceStationInteractionHandler interactionHandler, UnitTrainedManager unitTrainedManager)
            : base(ownBuildingManager, ownPlayerManager, viewSquadButtonManager, unitTrainedManager)
        {
            // The raid id is captured once, at construction, from the own alliance's attacker
            // raid. If no raid exists then, Guid.Empty is stored and later sent by StartAttack.
            _ownAllianceData = allianceCache.OwnAllianceData;
            AllianceRaidCommon attackerRaid = _ownAllianceData.OwnAllianceRaidCache.AttackerRaid;
            _raidId = attackerRaid == null ? Guid.Empty : attackerRaid.AllianceRaidId;
            _targetId = targetId;
            _allianceId = allianceId;
            _aggregator = requestAggregator;
            // Decides the Initialize branch: the own alliance gets GetStationBuildings, and any
            // other alliance gets ScoutAlliance plus squad buttons.
            _isOwnAlliance = allianceId == _ownAllianceData.AllianceId;
            _isRelic = isRelic;
            _allianceCache = allianceCache;
            _interactionHandler = interactionHandler;
        }

        public override void Initialize()
        {
            // TotalXP is read from LevelThreshold indexed by the galaxy object's level, so that
            // level must be a valid index into the table.
            Player = new PlayerCommon()
            {
                Id = _targetId,
                Name = ClientCache.AttackCache.GalaxyObject.GetName(),
                TotalXP = Common.Constants.Conf.Instance.PlayerConstant.LevelThreshold[ClientCache.AttackCache.GalaxyObject.Level],
                AllianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId
            };

            if (_isOwnAlliance)
            {
                // In the own-alliance branch no scout metric is logged and no squad buttons are
                // shown.
                GetStationBuildingsRequest getStationBuildingsRequest = new GetStationBuildingsRequest(
                    ClientCache.CurrentSelectedGalaxyObjectAllianceId,
                    _targetId, ClientCache.CurrentScoutExpendedDrone,
                    (resultCode, buildings) =>
                    {
                        // The resultCode is not checked, so Buildings takes whatever the response
                        // carries.
                        Buildings = buildings;
                        _aggregator.Completed(Common.NetworkCodes.MessageSubCode.GetStationBuildings);
                    });

                _aggregator.Add(getStationBuildingsRequest);
            }
            else
            {
                MetricsWrapper.LogMetrics("scout:target:" + AttackType.AllianceAttack);
                ShowSquadButtons();
                bool scoutWithDrone = ClientCache.CurrentScoutExpendedDrone;
                // The drone flag is read at request time from ClientCache and passed with the
                // scout.
                ScoutAllianceRequest scoutAllianceRequest = new ScoutAllianceRequest(_targetId, _allianceId, scoutWithDrone, (resultCode, buildings) =>
                {
                    Buildings = buildings;
                    _aggregator.Completed(Common.NetworkCodes.MessageSubCode.ScoutAlliance);
                });

                _aggregator.Add(scoutAllianceRequest);
            }

            // The alliance data is looked up by the target's alliance id in both branches below,
            // for either the relic or the station.
            AllianceDataCache allianceDataCache = ClientCache.AllianceCache.GetAllianceData(_allianceId);
            if (_isRelic)
            {
                // The sub-code is registered before the cache call, so the pending entry is in
                // place before the callback can mark it completed.
                _aggregator.Add(Common.NetworkCodes.MessageSubCode.GetRelics);

                allianceDataCache.GetRelics(_targetId, (relic) =>
                {
                    // The relic is reshaped into an AllianceStationCommon so that
                    // FinalizeInitialization and the interaction handler can treat relics and
                    // stations alike.
                    AllianceStationCommon station = new AllianceStationCommon()
                    {
                        Id = relic.RelicId,
                        AllianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId,
                        Level = relic.Level,
                        SubType = relic.RelicType,
                        DeactivationTime = relic.DeactivationTime
                    };

                    // Both Deactivated and Closed map to DeactivatedRelic. A relic state not
                    // listed here leaves station.State as constructed.
                    switch ((RelicState)relic.State)
                    {
                        case RelicState.Idle:
                            station.State = (int)AllianceStationState.IdleRelic;
                            break;
                        case RelicState.Deactivated:
                        case RelicState.Closed:
                            station.State = (int)AllianceStationState.DeactivatedRelic;
                            break;
                        case RelicState.Deactivating:
                            station.State = (int)AllianceStationState.DecativeatingRelic;
                            break;
                        case RelicState.Activating:
                            station.State = (int)AllianceStationState.ActivatingRelic;
                            break;
                    }

                    _station = station;
                    _aggregator.Completed(Common.NetworkCodes.MessageSubCode.GetRelics);
                });
            }
            else
            {
                // Same ordering as the relic branch: the sub-code is registered before GetStation
                // can call back.
                _aggregator.Add(Common.NetworkCodes.MessageSubCode.GetAllianceStation);

                allianceDataCache.GetStation(_targetId, (station) =>
                {
                    _station = station;
                    _aggregator.Completed(Common.NetworkCodes.MessageSubCode.GetAllianceStation);
                });
            }
        }

        public override void FinalizeInitialization(Action onDone)
        {
            InitializeCapabilities(onDone);
        }

        private void InitializeCapabilities(Action onDone)
        {
            // Capabilities are requested for the station's own alliance id and this target. This
            // call fails if _station is still null.
            _allianceCache.GetCapabilities(_station.AllianceId, _targetId, (capabilityCollectionData) =>
            {
                // The permission is built from the own player, the station and the own membership,
                // and is attached before CapabilityCollection is created from the data.
                PermissionCollection permission = new PermissionCollection(ClientCache.OwnPlayer.GetData(), _station, ClientCache.AllianceCache.OwnAllianceData.OwnAllianceMember);
                capabilityCollectionData.Permission = permission;
                capabilityCollectionData.OwnAlliance = ClientCache.AllianceCache.OwnAllianceData.Alliance;
                CapabilityCollection capabilityCollection = new CapabilityCollection(capabilityCollectionData);

                _interactionHandler.ApplyRelation(capabilityCollection, _station);

                // onDone runs only after the capability answer has arrived and the relation has
                // been applied.
                onDone();
            });
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            // The level is captured before sending, so the cost below uses the level at send time,
            // not at reply time.
            int ownPlayerLevel = ClientCache.OwnPlayer.Level;
            // If CheckUnits fails, nothing happens and onAttackStartDecided is not called.
            if (CheckUnits())
            {
                onAttackStartDecided();

                GameStateManager.Instance.DeactivateCurrentState(GameState.GameState.Attack);

                Events.Fire(new AttackPreStartEvent(AttackType.AllianceAttack));

                MessageHandler.Instance.SendOperation(new StartRaidAttackRequest(_raidId, _targetId, _allianceId, (resultCode, raidAttackStart) =>
                {
                    // A null start record stops here, without charging credit or switching to the
                    // Attack state.
                    if (raidAttackStart == null)
                    {
                        return;
                    }

                    MetricsWrapper.LogMetrics("attack:start:" + AttackType.AllianceAttack);
                    int levelIndex = ownPlayerLevel;
                    // The cost comes from the per-level table; for example, at level 5 it reads
                    // StartAttackCost[5].
                    int startAttackCost = Common.Constants.Conf.Instance.AllianceRaidConstant.StartAttackCost[levelIndex];
                    // The raid start cost is taken from the local alliance credit only after the
                    // server has answered with a start record.
                    _ownAllianceData.AddAllianceCredit(-startAttackCost);

                    ClientCache.AllianceAttackStartCommon = raidAttackStart;

                    ClientCache.CombatGameMode = GameMode.AllianceAttack;

                    // Unlike the other view states, this event is built from the raid id and the
                    // server's attack id rather than from an AttackType.
                    AttackStartEvent attackStartEventData = new AttackStartEvent(_raidId, raidAttackStart.AttackId);
                    Events.Fire(attackStartEventData);
                    GameStateManager.Instance.SwitchState(GameState.GameState.Attack);

                    // The raid attack record is replaced with a fresh one stamped with server
                    // time.
                    ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.RaidAttack = new RaidAttackCommon()
                    {
                        StartTime = ServerTime.UtcNow,
                    };

                    MetricsWrapper.LogMetrics("resourceUsage:startAttack:allianceCredit", value: startAttackCost);
                    MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:startRaidAttack");
                    MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:startRaidAttack");
                }));
            }
        }
    }
}
