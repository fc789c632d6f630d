/*
 * Scouts a live event target and starts an event attack through the server. Initialize registers
 * GetEvent and asks the event cache for the event. Its callback loads buildings and units from the
 * layout by subtype and content id, registers GetEventDamages, and adds squad buttons whose
 * completion callback is the only place GetEvent is marked done. A ScoutEvent request is
 * registered independently of the cache. StartAttack clears the squad buttons, charges the
 * level-based gem cost, and sends the start request with the event's instance id.
 */
using System;
using System.Collections.Generic;

using Common.NetworkCodes;
using Combat;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Player;
using LpClient.Combat.UI;
using LpClient.RequestAggregator;
using LpClient.BuildingSystem;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Assets.UnityPackages.Common.ClientRequests.Player;
using LpClient.GalaxyMap.Objects;
using LpClient.GalaxyMap.Objects.GalaxyObject;

namespace LpClient.ViewState
{
    public class EventViewState : ViewStateBase
    {
        private readonly RequestAggregator.RequestAggregator _requestAggregator;
        private readonly Guid _targetId;
        private readonly SquadButtonManager _squadButtonManager;

        public EventViewState(Guid targetId, RequestAggregator.RequestAggregator requestAggregator, OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager, SquadButtonManager squadButtonManager)
            : base(ownBuildingManager, ownPlayerManager)
        {
            _targetId = targetId;
            _requestAggregator = requestAggregator;
            _squadButtonManager = squadButtonManager;
        }

        public override void Initialize()
        {
            NewGalaxyObjectCommon eventObject = ClientCache.AttackCache.GalaxyObject;

            // The cache is keyed by the galaxy object's TargetId, while the constructor's
            // _targetId is used for the scout and start requests.
            EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventObject.TargetId);

            MetricsWrapper.LogMetrics("scout:target:" + AttackType.EventAttack);

            // GetEvent is not completed by the GetEventCommon callback itself; it stays pending
            // until the squad buttons report done.
            _requestAggregator.Add(MessageSubCode.GetEvent);

            eventDataCache.GetEventCommon(eventCommon =>
            {
                EventSubType eventSubType = (EventSubType)eventObject.SubType;
                // The event subtype and content id together select the layout. Units below use the
                // same key.
                BuildingCommon[] buildings = LayoutLoader.LoadEventBuildings(eventSubType, eventCommon.ContentId);

                Buildings = buildings;

                PlayerCommon player = new PlayerCommon()
                {
                    Id = _targetId,
                    Name = ClientCache.AttackCache.GalaxyObject.GetName(),
                    TotalXP = Common.Constants.Conf.Instance.PlayerConstant.LevelThreshold[1]
                };

                Player = player;

                UnitCommon[] units = LayoutLoader.LoadEventUnits(eventSubType, eventCommon.ContentId);

                // This sub-code is registered inside the outer callback, so the aggregator gains a
                // new pending item while GetEvent is still open.
                _requestAggregator.Add(MessageSubCode.GetEventDamages);

                // Only completion is signalled; the returned damage states are not used in this
                // callback.
                eventDataCache.GetBuildingDamageStates(eventDamages =>
                {
                    _requestAggregator.Completed(MessageSubCode.GetEventDamages);
                });

                // Every event type except Offence is treated as attacker-only.
                bool isOnlyAttacker = eventCommon.EventType != (int)EventType.Offence;
                List<Guid> distinctDropships = new List<Guid>();
                foreach (UnitCommon tempVar in units)
                {
                    if (!distinctDropships.Contains(tempVar.DropshipId))
                    {
                        distinctDropships.Add(tempVar.DropshipId);
                    }
                }
                _squadButtonManager.AddEventSquadButtons(units, distinctDropships.ToArray(), isOnlyAttacker, true, () => { _requestAggregator.Completed(MessageSubCode.GetEvent); });
            }); 

            // The scout is registered right after the cache call returns, whether or not the event
            // data has arrived yet.
            bool scoutWithDrone = ClientCache.CurrentScoutExpendedDrone;

            ScoutEventRequest scoutEventRequest = new ScoutEventRequest(_targetId, scoutWithDrone, returnCode =>
            {
                _requestAggregator.Completed(MessageSubCode.ScoutEvent);
            });

            _requestAggregator.Add(scoutEventRequest);
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            // The instance id is looked up before charging, so it can be sent with the start
            // request.
            EventDataCommon eventData = ClientCache.EventCache.GetEventDataCommonForEvent(_targetId);
            Guid eventInstanceId = eventData.InstanceId;

            // Buttons are cleared before the resource check runs.
            _squadButtonManager.ClearButtons();

            var eventValues = Common.Constants.Conf.Instance.EventConstant;

            // For example, a level 8 player pays AttackCostForPlayerLevel[8] gems.
            int gemValue = eventValues.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];

            OwnPlayerManager.CheckAndReduceResources(gemValue, (resources, gems) =>
            {
                onAttackStartDecided();

                GameStateManager.Instance.DeactivateCurrentState(GameState.GameState.Attack);

                Events.Fire(new AttackPreStartEvent(AttackType.EventAttack));

                MessageHandler.Instance.SendOperation(new StartEventAttackRequest(_targetId, eventInstanceId, gems, (resultCode, eventAttackStartCommon) =>
                {
                    MetricsWrapper.LogMetrics("attack:start:" + AttackType.EventAttack);

                    ClientCache.EventAttackStartCommon = eventAttackStartCommon;

                    AttackStartEvent attackStartEventData = new AttackStartEvent(AttackType.EventAttack, eventAttackStartCommon.AttackId);
                    // The instance id comes from the server's start record, not from the local
                    // eventInstanceId sent above.
                    attackStartEventData.InstanceId = eventAttackStartCommon.InstanceId;
                    int attackerLevel = ClientCache.OwnPlayer.Level;
                    int defenderLevel = ClientCache.AttackCache.GalaxyObject.Level;
                    int levelDifference = defenderLevel - attackerLevel;

                    attackStartEventData.LevelDifference = levelDifference;
                    Events.Fire(attackStartEventData);

                    ClientCache.CombatGameMode = GameMode.Event;

                    GameStateManager.Instance.SwitchState(GameState.GameState.Attack);
                }));

                // Metrics are recorded right after sending, before the reply has arrived.
                RecordMetrics("startAttack", gems, resources, AttackType.EventAttack);
            });
        }
    }
}
