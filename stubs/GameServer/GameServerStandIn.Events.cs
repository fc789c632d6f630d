// Part of the game-server stand-in: events. An FFA event stands in the first event area of the player's
// cluster for a day; joining it makes the player a participant of its one instance, and its status,
// participants and the damage done to its buildings are kept so that a later read shows them. A
// participant's attack pays the event's attack cost; its damage wins the event once the main building's
// health is spent, earns the medal's rewards and an event chest that a loot ship brings to the station.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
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
            // Nova (a friend of the player) and the map's first two other players took part in it already.
            foreach (var other in new[] { _players[PlayerStateBuilder.FriendId], _players[MapPlayerIds[0]], _players[MapPlayerIds[1]] })
            {
                _ffaParticipants.Add(new SharedEventParticipantCommon { PlayerId = other.Id, PlayerName = other.Name, Level = other.Level, AchievementPoints = other.Score });
            }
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
            // An event chest of a loot ship opens for the contents the client's chest rules give it;
            // other chests are the rewards' (GameServerStandIn.Rewards.cs).
            var redeemChest = _operations[MessageSubCode.RedeemChest];
            _operations[MessageSubCode.RedeemChest] = r => RedeemEventChest((Guid)r.Parameters[(byte)ParameterCode.ChestId], (bool)r.Parameters[(byte)ParameterCode.RedeemChestDonations]) ?? redeemChest(r);
            // The loot ships that bring the player's event rewards, with the chests not yet opened.
            _operations[MessageSubCode.GetEventLootShipRewards] = r => _eventLootShips
                .Select(s => new EventLootShipRewardsCommon { LootShip = s.LootShip, EventRewards = s.EventRewards.Where(e => !e.ChestCommon.IsRedeemed).ToArray() })
                .Where(s => s.EventRewards.Length > 0)
                .ToArray();
        }

        object RedeemEventChest(Guid chestId, bool donateToAlliance)
        {
            var chest = _eventLootShips.SelectMany(s => s.EventRewards).Select(e => e.ChestCommon).FirstOrDefault(c => c.ChestId == chestId);
            if (chest == null)
            {
                return null;
            }
            if (chest.IsRedeemed)
            {
                throw new RefusedException(ErrorCode.OperationInvalid);
            }
            if (!donateToAlliance)
            {
                foreach (var reward in new ChestLogic(chest.ChestId, chest.PlanetLevel, chest.ChestType).RewardsData)
                {
                    GrantReward(reward.RewardType, reward.Amount);
                }
            }
            chest.IsRedeemed = true;
            return true;
        }

        // Started event attacks by id: the damage each did so far.
        readonly Dictionary<Guid, int> _eventAttacks = new Dictionary<Guid, int>();
        readonly List<EventLootShipRewardsCommon> _eventLootShips = new List<EventLootShipRewardsCommon>();

        // The damage states of the event's buildings, as the client reads them.
        EventBuildingDamageStateCommon[] EventDamages()
        {
            return DamageStates(_ffaDamages);
        }

        static EventBuildingDamageStateCommon[] DamageStates(Dictionary<Guid, int> damages)
        {
            return damages.Select(d => new EventBuildingDamageStateCommon { Id = d.Key, Damage = d.Value }).ToArray();
        }

        // A participant attacks the event's instance, paying the event's attack cost.
        EventAttackStartCommon StartEventAttack(Guid eventId, Guid instanceId, int gems)
        {
            var joined = GetEvent(eventId);
            if (joined == null || joined.IsDone || instanceId != _ffaInstanceId || !_ffaParticipants.Any(p => p.PlayerId == _state.Player.Id))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var start = NewEventAttack(joined, instanceId, gems, EventDamages());
            _eventAttacks[start.AttackId] = 0;
            return start;
        }

        // An attack on an event's instance, paid at the event's attack cost.
        EventAttackStartCommon NewEventAttack(EventCommon attacked, Guid instanceId, int gems, EventBuildingDamageStateCommon[] damageStates)
        {
            PayAttack(gems, Conf.Instance.EventConstant.AttackCostForPlayerLevel);
            return new EventAttackStartCommon { AttackId = Guid.NewGuid(), ContentId = attacked.ContentId, DamageStates = damageStates, InstanceId = instanceId, PlanetLevel = PlanetLevel(), EventSubType = (CommonData.TypeEnums.Events.EventSubType)attacked.EventSubType };
        }

        // The damage done since the last report adds to the event's buildings and to the attack's.
        EventBuildingDamageStateCommon[] DoEventDamage(Guid attackId, BuildingDamageStateCommon[] damages)
        {
            if (!_eventAttacks.ContainsKey(attackId))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var done = AddDamages(_ffaDamages, damages);
            _eventAttacks[attackId] += done;
            _ffaProgress += done;
            WinIfMainBuildingDown(_ffaEvent, _ffaDamages);
            return EventDamages();
        }

        // The damage done since the last report adds to the event's buildings; the sum of it.
        static int AddDamages(Dictionary<Guid, int> buildings, BuildingDamageStateCommon[] damages)
        {
            var sum = 0;
            foreach (var damage in damages ?? new BuildingDamageStateCommon[0])
            {
                int done;
                buildings.TryGetValue(damage.Id, out done);
                buildings[damage.Id] = done + damage.Damage;
                sum += damage.Damage;
            }
            return sum;
        }

        // The event's main building down wins the event (its one instance): it is over, the
        // player's part in it too.
        void WinIfMainBuildingDown(EventCommon attacked, Dictionary<Guid, int> damages)
        {
            var main = Common.Logic.MainBuildingResolver.GetMainBuilding(LayoutLoader.LoadEventBuildings((CommonData.TypeEnums.Events.EventSubType)attacked.EventSubType, attacked.ContentId));
            int mainDamage;
            if (main != null && damages.TryGetValue(main.Id, out mainDamage) && mainDamage >= Conf.Instance.GetBuildingConstant((BuildingType)main.Type).MaxHealth[main.Level])
            {
                attacked.IsDone = true;
                attacked.IsWon = true;
                attacked.EndTime = DateTime.UtcNow;
                foreach (var data in (_state.ParticipatedEvents ?? new EventDataCommon[0]).Where(e => e.EventId == attacked.EventId))
                {
                    data.IsDone = true;
                    data.IsInstanceWon = true;
                    data.EndTime = attacked.EndTime;
                }
            }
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
            var result = MedalRewards(attackId, unitLayoutId, damage);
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

        // The attack's damage earns the medal's rewards (the game's own medal rules), which the player gets.
        EndEventAttackResultCommon MedalRewards(Guid attackId, string unitLayoutId, int damage)
        {
            var result = new EndEventAttackResultCommon { PlanetLevel = PlanetLevel(), DamageDone = damage };
            foreach (var reward in new Common.Logic.EventMedalLogic(unitLayoutId, attackId, result.PlanetLevel, damage).GetRewards().Rewards)
            {
                GrantReward(reward.RewardType, reward.Amount);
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
            return (_state.ParticipatedEvents ?? new EventDataCommon[0]).FirstOrDefault(e => e.EventId == eventId)
                ?? Participate(joined, _ffaInstanceId, new GalaxyPositionData { ClusterId = _state.Player.ClusterId, AreaId = _ffaEventArea, Slot = 0 }, _ffaParticipants);
        }

        // The player as a participant of the event's one instance.
        EventDataCommon Participate(EventCommon joined, Guid instanceId, GalaxyPositionData position, List<SharedEventParticipantCommon> participants)
        {
            var data = new EventDataCommon
            {
                EventId = joined.EventId,
                InstanceId = instanceId,
                StartTime = joined.StartTime,
                EndTime = joined.EndTime,
                ContentId = joined.ContentId,
                EventType = (CommonData.TypeEnums.Events.EventType)joined.EventType,
                EventSubType = (CommonData.TypeEnums.Events.EventSubType)joined.EventSubType,
                GalaxyPositionData = position,
            };
            _state.ParticipatedEvents = (_state.ParticipatedEvents ?? new EventDataCommon[0]).Concat(new[] { data }).ToArray();
            participants.Add(new SharedEventParticipantCommon { PlayerId = _state.Player.Id, PlayerName = _state.Player.Name, Level = _state.Player.Level, AchievementPoints = _state.Player.Score });
            return data;
        }
    }
}
