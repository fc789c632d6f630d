// Part of the game-server stand-in: the big event and the alliance events. A big event (its cluster sub
// type) stands in the second event area of the player's cluster (the FFA in its first), an alliance event (an
// invasion) in the first event area of the cluster north of his, each for a day. Joining one (JoinBigEvent,
// JoinAllianceEvent: the latter only for a player in an alliance) makes the player a participant of the
// event's one instance; a participant attacks it (StartEventAttack, DoEventDamage, EndEventAttack; an
// alliance event's main building down wins it, and it stays on the map for its staying time), and its status, participants and the damage done to its buildings are kept so that a later read shows
// them. A second alliance event (a warzone, in the east cluster's second event area) the player took part
// in while he was in an alliance that he has left since: the server still holds him as its participant,
// and the damage his alliance did to it. Other players did damage to the big event's main building. The event operations that the FFA event answers are answered
// for these events too and handed on for any other.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Constants;
using Common.NetworkCodes;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        // An event that stands in an event area: where, its one instance, who joined it, the damage done.
        public class StandingEvent
        {
            public EventCommon Event;
            public string Name;
            public Guid ClusterId;
            public int EventAreaIndex;
            public Guid InstanceId;
            public int Progress;
            // The attacks on it that ended.
            public int AttacksEnded;
            public readonly Dictionary<Guid, int> Damages = new Dictionary<Guid, int>();
            public readonly List<SharedEventParticipantCommon> Participants = new List<SharedEventParticipantCommon>();
        }

        StandingEvent _bigEvent;
        StandingEvent _allianceEvent;
        StandingEvent _formerAllianceEvent;
        // Started attacks on these events by id: the event attacked and the damage the attack did so far.
        readonly Dictionary<Guid, StandingEvent> _standingAttacks = new Dictionary<Guid, StandingEvent>();
        readonly Dictionary<Guid, int> _standingAttackDamages = new Dictionary<Guid, int>();

        public StandingEvent BigEvent
        {
            get { return _bigEvent; }
        }

        public StandingEvent AllianceEvent
        {
            get { return _allianceEvent; }
        }

        public StandingEvent FormerAllianceEvent
        {
            get { return _formerAllianceEvent; }
        }

        IEnumerable<StandingEvent> StandingEvents
        {
            get { return new[] { _bigEvent, _allianceEvent, _formerAllianceEvent }; }
        }

        partial void RegisterBigEventOperations()
        {
            _bigEvent = NewStandingEvent("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c11", "5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c12", "Cluster", EventType.BigEvent, EventSubType.Cluster, "cluster",
                _state.Player.ClusterId, 1);
            _allianceEvent = NewStandingEvent("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c21", "5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c22", "Invasion", EventType.Alliance, EventSubType.Invasion, "invasion",
                new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a04"), 0);
            _formerAllianceEvent = NewStandingEvent("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c31", "5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5c32", "Warzone", EventType.Alliance, EventSubType.Warzone, "warzone",
                new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a03"), 1);
            _formerAllianceEvent.Progress = 30;

            _operations[MessageSubCode.JoinBigEvent] = r => JoinStandingEvent(Standing(r, ParameterCode.EventId), EventType.BigEvent);
            _operations[MessageSubCode.JoinAllianceEvent] = r =>
            {
                if (_state.Player.AllianceId == Guid.Empty)
                {
                    throw new RefusedException(ErrorCode.OperationDenied);
                }
                return JoinStandingEvent(Standing(r, ParameterCode.EventId), EventType.Alliance);
            };
            _operations[MessageSubCode.GetBigEventStatus] = r => Status(Standing(r, ParameterCode.ParticipantId));
            _operations[MessageSubCode.GetAllianceEventStatus] = r => Status(Standing(r, ParameterCode.ParticipantId));

            // The operations that the FFA event answers: these events' own answers, else the FFA's.
            HandOn(MessageSubCode.GetEvent, ParameterCode.ParticipantId, (e, r) => e.Event);
            HandOn(MessageSubCode.ScoutEvent, ParameterCode.EventId, (e, r) =>
            {
                UseScoutDrone((bool)r.Parameters[(byte)ParameterCode.UseDrone]);
                return true;
            });
            HandOn(MessageSubCode.GetEventDamages, ParameterCode.EventId, (e, r) => Damages(e));
            HandOn(MessageSubCode.StartEventAttack, ParameterCode.EventId, (e, r) => StartStandingEventAttack(e, (Guid)r.Parameters[(byte)ParameterCode.InstanceId], (int)r.Parameters[(byte)ParameterCode.Gems]));
            HandOn(MessageSubCode.DoEventDamage, Attacked, (e, r) => DoStandingEventDamage(e, (Guid)r.Parameters[(byte)ParameterCode.AttackId], (BuildingDamageStateCommon[])r.Parameters[(byte)ParameterCode.DamageStates]));
            HandOn(MessageSubCode.EndEventAttack, Attacked, (e, r) => EndStandingEventAttack((Guid)r.Parameters[(byte)ParameterCode.AttackId], (string)r.Parameters[(byte)ParameterCode.UnitLayoutId]));
            HandOn(MessageSubCode.GetSharedEventParticipants, ParameterCode.EventId, (e, r) => e.Participants.ToArray());

            // Once the configuration (which lays out the event areas and the events' buildings) is loaded,
            // before the client reads the player's state: his part in the warzone, where it stands, and
            // the damage that other players did to the big event's main building.
            var getInitialData = _operations[MessageSubCode.GetInitialData];
            _operations[MessageSubCode.GetInitialData] = r =>
            {
                if (!(_state.ParticipatedEvents ?? new EventDataCommon[0]).Any(e => e.EventId == _formerAllianceEvent.Event.EventId))
                {
                    Participate(_formerAllianceEvent);
                }
                if (_bigEvent.Damages.Count == 0)
                {
                    var main = Common.Logic.EventLogic.SolveMainBuildingFromLayout(EventSubType.Cluster, _bigEvent.Event.ContentId);
                    _bigEvent.Damages[main.Id] = 30;
                    _bigEvent.Progress = 30;
                }
                return getInitialData(r);
            };

            var getAreas = _operations[MessageSubCode.GetAreas];
            _operations[MessageSubCode.GetAreas] = r => WithStandingEvents((Guid)r.Parameters[(byte)ParameterCode.ClusterId], (AreaContainerCommon[])getAreas(r));
        }

        StandingEvent NewStandingEvent(string id, string instanceId, string name, EventType type, EventSubType subType, string contentId, Guid clusterId, int eventAreaIndex)
        {
            var eventId = new Guid(id);
            return new StandingEvent
            {
                Event = new EventCommon
                {
                    EventId = eventId,
                    ContentId = contentId,
                    StartTime = DateTime.UtcNow,
                    EndTime = DateTime.UtcNow.AddDays(1),
                    EventType = (int)type,
                    EventSubType = (int)subType,
                },
                Name = name,
                ClusterId = clusterId,
                EventAreaIndex = eventAreaIndex,
                InstanceId = new Guid(instanceId),
            };
        }

        // The event area it stands in (read once the configuration is loaded).
        static byte AreaOf(StandingEvent standing)
        {
            return new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(standing.ClusterId)[AreaType.Event][standing.EventAreaIndex];
        }

        StandingEvent Standing(OperationRequest request, ParameterCode code)
        {
            object id;
            return request.Parameters.TryGetValue((byte)code, out id) ? StandingEvents.FirstOrDefault(e => e.Event.EventId.Equals(id)) : null;
        }

        // The operation answers for these events; any other it hands on to the answer it had.
        void HandOn(MessageSubCode subCode, ParameterCode code, Func<StandingEvent, OperationRequest, object> answer)
        {
            HandOn(subCode, r => Standing(r, code), answer);
        }

        void HandOn(MessageSubCode subCode, Func<OperationRequest, StandingEvent> standingOf, Func<StandingEvent, OperationRequest, object> answer)
        {
            Func<OperationRequest, object> other;
            _operations.TryGetValue(subCode, out other);
            _operations[subCode] = r =>
            {
                var standing = standingOf(r);
                return standing != null ? answer(standing, r) : other == null ? null : other(r);
            };
        }

        // The event that a started attack (by its id) attacks.
        StandingEvent Attacked(OperationRequest request)
        {
            object id;
            StandingEvent standing;
            return request.Parameters.TryGetValue((byte)ParameterCode.AttackId, out id) && id is Guid && _standingAttacks.TryGetValue((Guid)id, out standing) ? standing : null;
        }

        // A participant attacks the event's instance, paying the event's attack cost.
        EventAttackStartCommon StartStandingEventAttack(StandingEvent standing, Guid instanceId, int gems)
        {
            if (standing.Event.IsDone || instanceId != standing.InstanceId || !standing.Participants.Any(p => p.PlayerId == _state.Player.Id))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var start = NewEventAttack(standing.Event, instanceId, gems, Damages(standing));
            _standingAttacks[start.AttackId] = standing;
            _standingAttackDamages[start.AttackId] = 0;
            return start;
        }

        // The damage done since the last report adds to the event's buildings, its progress and the attack's.
        EventBuildingDamageStateCommon[] DoStandingEventDamage(StandingEvent standing, Guid attackId, BuildingDamageStateCommon[] damages)
        {
            var done = AddDamages(standing.Damages, damages);
            standing.Progress += done;
            _standingAttackDamages[attackId] += done;
            // An alliance event's main building down wins it.
            if (standing.Event.EventType == (int)EventType.Alliance)
            {
                WinIfMainBuildingDown(standing.Event, standing.Damages);
            }
            return Damages(standing);
        }

        // The attack ends: its damage earns the medal's rewards.
        EndEventAttackResultCommon EndStandingEventAttack(Guid attackId, string unitLayoutId)
        {
            var damage = _standingAttackDamages[attackId];
            _standingAttacks[attackId].AttacksEnded++;
            _standingAttacks.Remove(attackId);
            _standingAttackDamages.Remove(attackId);
            return MedalRewards(attackId, unitLayoutId, damage);
        }

        static EventBuildingDamageStateCommon[] Damages(StandingEvent standing)
        {
            return DamageStates(standing.Damages);
        }

        static EventStatusCommon Status(StandingEvent standing)
        {
            return standing == null ? null : new EventStatusCommon { Participants = (short)standing.Participants.Count, Progress = (short)standing.Progress };
        }

        // Joining makes the player a participant of the event's one instance.
        EventDataCommon JoinStandingEvent(StandingEvent standing, EventType type)
        {
            if (standing == null || standing.Event.IsDone || standing.Event.EventType != (int)type)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return (_state.ParticipatedEvents ?? new EventDataCommon[0]).FirstOrDefault(e => e.EventId == standing.Event.EventId) ?? Participate(standing);
        }

        // The player as a participant of the event's one instance.
        EventDataCommon Participate(StandingEvent standing)
        {
            return Participate(standing.Event, standing.InstanceId, new GalaxyPositionData { ClusterId = standing.ClusterId, AreaId = AreaOf(standing), Slot = 0 }, standing.Participants);
        }

        // A done event stays on the map for its sub type's staying time after its end.
        static bool StaysOnMap(StandingEvent standing)
        {
            return DateTime.UtcNow <= standing.Event.EndTime.AddSeconds(Conf.Instance.GetEventSubTypeConstant((EventSubType)standing.Event.EventSubType).EventStayingOnMapTimeSeconds);
        }

        // Adds the events standing in the asked areas of the asked cluster, each in its area's slot 0.
        AreaContainerCommon[] WithStandingEvents(Guid clusterId, AreaContainerCommon[] containers)
        {
            if (containers == null)
            {
                return null;
            }
            foreach (var area in containers.SelectMany(container => container.AreaCommons))
            {
                var here = StandingEvents.Where(e => e.ClusterId == clusterId && AreaOf(e) == area.AreaId && (!e.Event.IsDone || StaysOnMap(e))).ToList();
                if (here.Count == 0)
                {
                    continue;
                }
                var objects = (SerializationMethods.Deserialize<NewGalaxyObjectContainerCommon[]>(area.GalaxyObjectBytes) ?? new NewGalaxyObjectContainerCommon[0]).ToList();
                objects.AddRange(here.Where(e => objects.All(o => o.Slot != 0)).Select(e => new NewGalaxyObjectContainerCommon
                {
                    Slot = 0,
                    GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = e.Event.EventId, Name = e.Name, Type = (byte)GalaxyObjectType.Event, SubType = (byte)e.Event.EventSubType }
                }));
                area.GalaxyObjectBytes = SerializationMethods.Serialize(objects.ToArray());
            }
            return containers;
        }
    }
}
