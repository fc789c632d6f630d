// Part of the game-server stand-in: events. An FFA event stands in the first event area of the player's
// cluster for a day; joining it makes the player a participant of its one instance, and its status,
// participants and the damage done to its buildings are kept so that a later read shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.NetworkCodes;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        partial void RegisterEventOperations()
        {
            // An FFA event in the first event area of the player's cluster, running for a day.
            _ffaEvent = new EventCommon
            {
                EventId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c01"),
                ContentId = "ffa",
                StartTime = DateTime.UtcNow,
                EndTime = DateTime.UtcNow.AddDays(1),
                EventType = (int)CommonData.TypeEnums.Events.EventType.Ffa,
                EventSubType = (int)CommonData.TypeEnums.Events.EventSubType.ExposedShipment,
            };
            _ffaInstanceId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c02");
            // An event this server does not hold (or no longer) is refused.
            _operations[MessageSubCode.GetEvent] = r => GetEvent((Guid)r.Parameters[(byte)ParameterCode.ParticipantId]) ?? throw new RefusedException(ErrorCode.OperationDenied);
            _operations[MessageSubCode.GetFfaEventStatus] = r => GetEvent((Guid)r.Parameters[(byte)ParameterCode.ParticipantId]) == null ? null : new EventStatusCommon { Participants = (short)_ffaParticipants.Count, Progress = (short)_ffaProgress };
            _operations[MessageSubCode.GetEventDamages] = r => GetEvent((Guid)r.Parameters[(byte)ParameterCode.EventId]) == null ? null : EventDamages();
            _operations[MessageSubCode.ScoutEvent] = r => GetEvent((Guid)r.Parameters[(byte)ParameterCode.EventId]) == null ? null : ScoutEvent((bool)r.Parameters[(byte)ParameterCode.UseDrone]);
            _operations[MessageSubCode.JoinFfaEvent] = r => JoinEvent((Guid)r.Parameters[(byte)ParameterCode.EventId]);
            _operations[MessageSubCode.GetSharedEventParticipants] = r => GetEvent((Guid)r.Parameters[(byte)ParameterCode.EventId]) == null ? null : _ffaParticipants.ToArray();
            _operations[MessageSubCode.StartEventAttack] = r => StartEventAttack((Guid)r.Parameters[(byte)ParameterCode.EventId], (Guid)r.Parameters[(byte)ParameterCode.InstanceId], (int)r.Parameters[(byte)ParameterCode.Gems]);
            _operations[MessageSubCode.DoEventDamage] = r => DoEventDamage((Guid)r.Parameters[(byte)ParameterCode.AttackId], (BuildingDamageStateCommon[])r.Parameters[(byte)ParameterCode.DamageStates]);
            _operations[MessageSubCode.EndEventAttack] = r => EndEventAttack((Guid)r.Parameters[(byte)ParameterCode.AttackId], (string)r.Parameters[(byte)ParameterCode.UnitLayoutId]);
            // The loot ships that bring the player's event rewards, with the chests not yet opened.
            _operations[MessageSubCode.GetEventLootShipRewards] = r => _eventLootShips
                .Select(s => new EventLootShipRewardsCommon { LootShip = s.LootShip, EventRewards = s.EventRewards.Where(e => !e.ChestCommon.IsRedeemed).ToArray() })
                .Where(s => s.EventRewards.Length > 0)
                .ToArray();
        }

        // Started event attacks by id: the damage each did so far.
        readonly Dictionary<Guid, int> _eventAttacks = new Dictionary<Guid, int>();
        readonly List<EventLootShipRewardsCommon> _eventLootShips = new List<EventLootShipRewardsCommon>();

        // The damage states of the event's buildings, as the client reads them.
        EventBuildingDamageStateCommon[] EventDamages()
        {
            return _ffaDamages.Select(d => new EventBuildingDamageStateCommon { Id = d.Key, Damage = d.Value }).ToArray();
        }

        // A participant attacks the event's instance, paying the event's attack cost.
        EventAttackStartCommon StartEventAttack(Guid eventId, Guid instanceId, int gems)
        {
            var joined = GetEvent(eventId);
            if (joined == null || joined.IsDone || instanceId != _ffaInstanceId || !_ffaParticipants.Any(p => p.PlayerId == _state.Player.Id))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            PayAttack(gems, Conf.Instance.EventConstant.AttackCostForPlayerLevel);
            var start = new EventAttackStartCommon { AttackId = Guid.NewGuid(), ContentId = joined.ContentId, DamageStates = EventDamages(), InstanceId = instanceId, PlanetLevel = PlanetLevel(), EventSubType = (CommonData.TypeEnums.Events.EventSubType)joined.EventSubType };
            _eventAttacks[start.AttackId] = 0;
            return start;
        }

        // The damage done since the last report adds to the event's buildings and to the attack's.
        EventBuildingDamageStateCommon[] DoEventDamage(Guid attackId, BuildingDamageStateCommon[] damages)
        {
            if (!_eventAttacks.ContainsKey(attackId))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            foreach (var damage in damages ?? new BuildingDamageStateCommon[0])
            {
                int done;
                _ffaDamages.TryGetValue(damage.Id, out done);
                _ffaDamages[damage.Id] = done + damage.Damage;
                _eventAttacks[attackId] += damage.Damage;
                _ffaProgress += damage.Damage;
            }
            // The event's main building down wins the event (its one instance): it is over.
            var main = Common.Logic.MainBuildingResolver.GetMainBuilding(LayoutLoader.LoadEventBuildings((CommonData.TypeEnums.Events.EventSubType)_ffaEvent.EventSubType, _ffaEvent.ContentId));
            int mainDamage;
            if (main != null && _ffaDamages.TryGetValue(main.Id, out mainDamage) && mainDamage >= Conf.Instance.GetBuildingConstant((BuildingType)main.Type).MaxHealth[main.Level])
            {
                _ffaEvent.IsDone = true;
                _ffaEvent.IsWon = true;
                _ffaEvent.EndTime = DateTime.UtcNow;
                foreach (var data in (_state.ParticipatedEvents ?? new EventDataCommon[0]).Where(e => e.EventId == _ffaEvent.EventId))
                {
                    data.IsDone = true;
                    data.IsInstanceWon = true;
                    data.EndTime = _ffaEvent.EndTime;
                }
            }
            return EventDamages();
        }

        // The attack ends: its damage earns the medal's rewards (the game's own medal rules), which
        // the player gets, and a chest of the event that a loot ship brings.
        EndEventAttackResultCommon EndEventAttack(Guid attackId, string unitLayoutId)
        {
            int damage;
            if (!_eventAttacks.TryGetValue(attackId, out damage))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            _eventAttacks.Remove(attackId);
            var result = new EndEventAttackResultCommon { PlanetLevel = PlanetLevel(), DamageDone = damage };
            foreach (var reward in new Common.Logic.EventMedalLogic(unitLayoutId, attackId, result.PlanetLevel, damage).GetRewards().Rewards)
            {
                GrantReward(reward.RewardType, reward.Amount);
            }
            if (damage > 0)
            {
                _eventLootShips.Add(new EventLootShipRewardsCommon
                {
                    LootShip = new SocialAttackLootShipCommon { LootShipId = Guid.NewGuid(), StartTime = DateTime.UtcNow },
                    EventRewards = new[] { new EventRewardCommon { ChestCommon = new ChestCommon { ChestId = Guid.NewGuid(), ChestType = ChestType.EventNormal, PlanetLevel = result.PlanetLevel }, EventSubType = (CommonData.TypeEnums.Events.EventSubType)_ffaEvent.EventSubType, EventName = "Exposed shipment" } },
                });
            }
            return result;
        }

        // The FFA event in its area.
        partial void AddEventObjects(Guid clusterId, byte areaId, List<NewGalaxyObjectContainerCommon> objects)
        {
            if (_state.Player.ClusterId == clusterId && _ffaEventArea == areaId && !_ffaEvent.IsDone)
            {
                objects.Add(new NewGalaxyObjectContainerCommon
                {
                    Slot = 0,
                    GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = _ffaEvent.EventId, Name = "Exposed shipment", Type = (byte)GalaxyObjectType.Event, SubType = (byte)_ffaEvent.EventSubType }
                });
            }
        }

        EventCommon _ffaEvent;
        // The first event area of the player's cluster (read once the configuration is loaded).
        byte _ffaEventArea
        {
            get { return new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(_state.Player.ClusterId)[AreaType.Event][0]; }
        }
        Guid _ffaInstanceId;
        // The damage done to the event so far, in all and by building.
        int _ffaProgress;
        readonly Dictionary<Guid, int> _ffaDamages = new Dictionary<Guid, int>();
        readonly List<SharedEventParticipantCommon> _ffaParticipants = new List<SharedEventParticipantCommon>();

        public EventCommon FfaEvent
        {
            get { return _ffaEvent; }
        }

        object ScoutEvent(bool useDrone)
        {
            UseScoutDrone(useDrone);
            return true;
        }

        EventCommon GetEvent(Guid eventId)
        {
            return eventId == _ffaEvent.EventId ? _ffaEvent : null;
        }

        // Joining makes the player a participant of the event's one instance.
        EventDataCommon JoinEvent(Guid eventId)
        {
            var joined = GetEvent(eventId);
            if (joined == null || joined.IsDone)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var data = (_state.ParticipatedEvents ?? new EventDataCommon[0]).FirstOrDefault(e => e.EventId == eventId);
            if (data == null)
            {
                data = new EventDataCommon
                {
                    EventId = eventId,
                    InstanceId = _ffaInstanceId,
                    StartTime = joined.StartTime,
                    EndTime = joined.EndTime,
                    ContentId = joined.ContentId,
                    EventType = (CommonData.TypeEnums.Events.EventType)joined.EventType,
                    EventSubType = (CommonData.TypeEnums.Events.EventSubType)joined.EventSubType,
                    GalaxyPositionData = new GalaxyPositionData { ClusterId = _state.Player.ClusterId, AreaId = _ffaEventArea, Slot = 0 },
                };
                _state.ParticipatedEvents = (_state.ParticipatedEvents ?? new EventDataCommon[0]).Concat(new[] { data }).ToArray();
                _ffaParticipants.Add(new SharedEventParticipantCommon { PlayerId = _state.Player.Id, PlayerName = _state.Player.Name, Level = _state.Player.Level, AchievementPoints = _state.Player.Score });
            }
            return data;
        }
    }
}
