// Part of the game-server stand-in: the alliance operations. The server's world beside the one
// player: one alliance that stands in an alliance area of the player's cluster (its leader and a
// member, a gem donation that its leader made, built stations, one that a raid destroyed, one
// under repair and one under another alliance's raid) and one player in no alliance. What the operations change (alliances, members and their slots,
// stations, raids, donations and the one player's alliance, area and slot) stays here and in the
// player's state, so later reads, GetAreas included, show it. The other players are not online:
// one invited while in no alliance joins at once.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        public static readonly Guid NovaAllianceId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b01");
        public static readonly Guid NovaLeaderId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b02");
        public static readonly Guid NovaMemberId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b03");
        public static readonly Guid NovaDonationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b04");
        public static readonly Guid NovaStationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b06");
        public static readonly Guid NovaDestroyedStationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b07");
        public static readonly Guid LonePlayerId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b05");
        public static readonly Guid NovaSecondStationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b09");
        public static readonly Guid NovaThirdStationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b0a");
        public static readonly Guid NovaRepairingStationId = new Guid("c627b000-2d3e-4b8e-9a61-0c2f3d4e5b0b");
        public static readonly Guid NovaRaidedStationId = new Guid("c627c000-2d3e-4b8e-9a61-0c2f3d4e5b0c");

        // A player of this server other than the one that plays.
        class OtherPlayer
        {
            public string Name;
            public byte Level;
            public Guid AllianceId;
            public int Slot;
        }

        class AllianceRecord
        {
            public AllianceCommon Alliance;
            public readonly List<AllianceMemberCommon> Members = new List<AllianceMemberCommon>();
            public readonly List<AllianceStationCommon> Stations = new List<AllianceStationCommon>();
            public readonly Dictionary<Guid, List<BuildingCommon>> StationBuildings = new Dictionary<Guid, List<BuildingCommon>>();
            public readonly Dictionary<Guid, int> GemDonations = new Dictionary<Guid, int>();
            public Guid Editor;
        }

        readonly Dictionary<Guid, AllianceRecord> _alliances = new Dictionary<Guid, AllianceRecord>();
        readonly Dictionary<Guid, OtherPlayer> _otherPlayers = new Dictionary<Guid, OtherPlayer>();
        readonly List<AllianceGemDonationRedeemCommon> _redeemedDonations = new List<AllianceGemDonationRedeemCommon>();
        readonly List<AllianceRaidCommon> _raids = new List<AllianceRaidCommon>();
        // The health that raids left to station buildings (a building not here stands at its full
        // health).
        readonly Dictionary<Guid, BuildingHealthStateCommon> _buildingHealths = new Dictionary<Guid, BuildingHealthStateCommon>();
        // The players that take part in each raid (its alliance's members when it started), the
        // start of the player's last attack in each raid and the attacks he has running.
        readonly Dictionary<Guid, HashSet<Guid>> _raidParticipants = new Dictionary<Guid, HashSet<Guid>>();
        readonly Dictionary<Guid, RaidAttackCommon> _lastRaidAttacks = new Dictionary<Guid, RaidAttackCommon>();
        readonly Dictionary<Guid, Guid> _raidAttacks = new Dictionary<Guid, Guid>();
        // The heals started on station buildings (each lasts the raid constant's heal length).
        readonly Dictionary<Guid, StationBuildingHealCommon> _stationHeals = new Dictionary<Guid, StationBuildingHealCommon>();
        // When the player last contributed to each station.
        readonly Dictionary<Guid, DateTime> _lastContributed = new Dictionary<Guid, DateTime>();
        // The drones that players sent to each healed station building.
        readonly Dictionary<Guid, List<HealDroneCommon>> _healDrones = new Dictionary<Guid, List<HealDroneCommon>>();
        // When the player last used each booster station's boost.
        readonly Dictionary<Guid, DateTime> _boostsUsed = new Dictionary<Guid, DateTime>();
        // Each warp gate's charge: the seconds charged before its current charging began, and when
        // that began (it became active, or a raid used the charge).
        readonly Dictionary<Guid, int> _gateCharges = new Dictionary<Guid, int>();
        readonly Dictionary<Guid, DateTime> _gateChargeStarts = new Dictionary<Guid, DateTime>();
        // The repairs that the player contributed to.
        readonly List<Guid> _repairsContributed = new List<Guid>();
        bool _allianceWorldMade;
        // Where the player's planet stood before it first moved into an alliance area; it goes
        // back there on leaving.
        int? _homeAreaId;
        int _homeSlot;
        // The alliance that holds the player state's relics: the first that he enters (as the
        // state's builder says); cleared, the next that he enters takes them.
        public Guid RelicsAllianceId;

        partial void RegisterAllianceOperations()
        {
            _operations.Add(MessageSubCode.CreateAlliance, r => CreateAlliance((string)r.Parameters[100], (byte)r.Parameters[130], (Guid)r.Parameters[141], (int)r.Parameters[221]));
            _operations.Add(MessageSubCode.GetAlliance, r => AllianceOf(r).Alliance);
            _operations.Add(MessageSubCode.GetAllianceMembers, r => AllianceOf(r).Members.ToArray());
            // An alliance's stations as its area shows them, its core (slot 253) among them: the
            // client drops its cached stations when its area shows one that they lack.
            _operations.Add(MessageSubCode.GetAllianceStations, r => AllianceOf(r).Stations.Concat(new[] { Core(AllianceOf(r)) }).ToArray());
            _operations.Add(MessageSubCode.GetRelics, r => AllianceRelics((Guid)r.Parameters[(byte)ParameterCode.TargetAllianceId]));
            _operations.Add(MessageSubCode.JoinAlliance, r => JoinAlliance((Guid)r.Parameters[131]));
            _operations.Add(MessageSubCode.LeaveAlliance, r => LeaveAlliance());
            _operations.Add(MessageSubCode.AssignLeader, r => SetRole((Guid)r.Parameters[142], AllianceRoleType.Leader));
            _operations.Add(MessageSubCode.PromoteToOfficer, r => SetRole((Guid)r.Parameters[142], AllianceRoleType.Officer));
            _operations.Add(MessageSubCode.PromoteToConstructor, r => SetRole((Guid)r.Parameters[142], AllianceRoleType.Constructor));
            _operations.Add(MessageSubCode.DemoteToConstructor, r => SetRole((Guid)r.Parameters[142], AllianceRoleType.Constructor));
            _operations.Add(MessageSubCode.DemoteToMember, r => SetRole((Guid)r.Parameters[142], AllianceRoleType.Member));
            _operations.Add(MessageSubCode.KickFromAlliance, r => Kick((Guid)r.Parameters[142]));
            _operations.Add(MessageSubCode.InviteToAlliance, r => Invite((Guid)r.Parameters[142]));
            _operations.Add(MessageSubCode.MoveInAlliance, r => MoveInAlliance((Guid)r.Parameters[134], (short)r.Parameters[40]));
            _operations.Add(MessageSubCode.RedeemAllianceGemDonation, r => RedeemGemDonation((Guid)r.Parameters[6]));
            _operations.Add(MessageSubCode.GetRedeemedAllianceGemDonations, r => _redeemedDonations.ToArray());
            _operations.Add(MessageSubCode.GetPersonalAllianceBoosts, r => PersonalBoosts());
            // An alliance's raids, the latest first: the client takes the first of them as its
            // current raid.
            _operations.Add(MessageSubCode.GetRaidsAttacker, r => _raids.Where(raid => raid.AttackerAllianceId == (Guid)r.Parameters[131]).OrderByDescending(raid => raid.StartTime).ToArray());
            _operations.Add(MessageSubCode.GetRaidsDefender, r => _raids.Where(raid => raid.TargetAllianceId == (Guid)r.Parameters[131]).OrderByDescending(raid => raid.StartTime).ToArray());
            _operations.Add(MessageSubCode.GetRaidLootShipRewards, r => RaidLoot());
            _operations.Add(MessageSubCode.ActivatePlanetCultivator, r => ActivatePlanetCultivator((Guid)r.Parameters[139]));
            // Stations: founded on a free normal orbit slot at level 0 (active, as the client's
            // founding has it, while it is built), built and upgraded by contributions, activated and deactivated, repaired once destroyed in a raid; their
            // buildings.
            _operations.Add(MessageSubCode.CreateAllianceStation, r => CreateStation((byte)r.Parameters[(byte)ParameterCode.SubType], (short)r.Parameters[(byte)ParameterCode.GalaxySlotNumber]));
            _operations.Add(MessageSubCode.GetAllianceStation, r => AllianceOf(r).Stations.FirstOrDefault(s => s.Id == (Guid)r.Parameters[(byte)ParameterCode.StationId]));
            _operations.Add(MessageSubCode.ContributeToStationUpgrade, r => Contribute((Guid)r.Parameters[(byte)ParameterCode.StationId], (int)r.Parameters[(byte)ParameterCode.ResourceAmount], (CurrencyType)(int)r.Parameters[(byte)ParameterCode.Type], (ResourceUseType)(int)r.Parameters[(byte)ParameterCode.ResourceUseType], (int)r.Parameters[(byte)ParameterCode.Gems]));
            _operations.Add(MessageSubCode.GetContribution, r => new ContributionCommon { LastContributed = _lastContributed.TryGetValue((Guid)r.Parameters[(byte)ParameterCode.ObjectId], out var last) ? last : DateTime.MinValue });
            _operations.Add(MessageSubCode.UpgradeAllianceStation, r => StartUpgrade(OwnStation((Guid)r.Parameters[(byte)ParameterCode.StationId])));
            _operations.Add(MessageSubCode.ActivateAllianceStation, r => SetStationState(OwnStation((Guid)r.Parameters[139]), StationState.Active));
            _operations.Add(MessageSubCode.DeactivateAllianceStation, r => SetStationState(OwnStation((Guid)r.Parameters[(byte)ParameterCode.StationId]), StationState.Inactive));
            _operations.Add(MessageSubCode.InitiateAllianceStationRepair, r => StartRepair(OwnStation((Guid)r.Parameters[(byte)ParameterCode.StationId])));
            _operations.Add(MessageSubCode.ContributeToAllianceStationRepair, r => ContributeToRepair((Guid)r.Parameters[139], (int)r.Parameters[9], (int)r.Parameters[221]));
            _operations.Add(MessageSubCode.GetPlayerStationRepairs, r => _repairsContributed.ToArray());
            _operations.Add(MessageSubCode.GetWarpGateCharge, r => WarpGateCharge(OwnStation((Guid)r.Parameters[(byte)ParameterCode.StationId])));
            _operations.Add(MessageSubCode.GetStationBuildings, r => StationBuildings((Guid)r.Parameters[(byte)ParameterCode.TargetAllianceId], (Guid)r.Parameters[(byte)ParameterCode.TargetStationId]).ToArray());
            _operations.Add(MessageSubCode.CreateStationBuilding, r => CreateStationBuilding(OwnStation((Guid)r.Parameters[(byte)ParameterCode.TargetStationId]), (Guid)r.Parameters[(byte)ParameterCode.TargetBuildingId], (byte)r.Parameters[(byte)ParameterCode.BuildingType], (float)r.Parameters[(byte)ParameterCode.XPosition], (float)r.Parameters[(byte)ParameterCode.YPosition]));
            _operations.Add(MessageSubCode.MoveStationBuilding, r => MoveStationBuildings(OwnStation((Guid)r.Parameters[(byte)ParameterCode.TargetStationId]), (BuildingMovementCommon[])r.Parameters[(byte)ParameterCode.BuildingMovements]));
            _operations.Add(MessageSubCode.UpgradeStationBuilding, r => UpgradeStationBuilding(OwnStationBuilding((Guid)r.Parameters[(byte)MessageParameterCode.TargetId], (Guid)r.Parameters[(byte)MessageParameterCode.OtherEntityId])));
            _operations.Add(MessageSubCode.StartStationBuildingHeal, r => HealStationBuilding(OwnStationBuilding((Guid)r.Parameters[139], (Guid)r.Parameters[133])));
            _operations.Add(MessageSubCode.ContributeToStationBuildingHeal, r => SendHealDrone((Guid)r.Parameters[139], (Guid)r.Parameters[133]));
            // Raids: one alliance raids another's station; each side reads its raids.
            _operations.Add(MessageSubCode.StartAllianceRaid, r => StartRaid((Guid)r.Parameters[139], (Guid)r.Parameters[140]));
            _operations.Add(MessageSubCode.EndAllianceAttack, r => EndRaidAttack((Guid)r.Parameters[137], (Guid)r.Parameters[132], (byte[][])r.Parameters[143]));
            _operations.Add(MessageSubCode.GetRaidParticipant, r => RaidParticipant((Guid)r.Parameters[137]));
            _operations.Add(MessageSubCode.GetLatestAllianceAttack, r => LastRaidAttack((Guid)r.Parameters[137]));
            _operations.Add(MessageSubCode.GetStationBuildingHeals, r => StationBuildingHeals((Guid)r.Parameters[(byte)ParameterCode.AllianceId], (Guid)r.Parameters[(byte)ParameterCode.TargetStationId]));
            _operations.Add(MessageSubCode.ScoutAlliance, r => StationBuildings((Guid)r.Parameters[140], (Guid)r.Parameters[139]).ToArray());
            _operations.Add(MessageSubCode.StartRaidAttack, r => StartRaidAttack((Guid)r.Parameters[137]));
            _operations.Add(MessageSubCode.DoAllianceAttackDamage, r => DoRaidDamage((Guid)r.Parameters[137], (Guid)r.Parameters[132], (BuildingDamageStateCommon[])r.Parameters[211], (bool)r.Parameters[201], (bool)r.Parameters[16]));
            _operations.Add(MessageSubCode.GetStationBuildingDamagesAttacker, r => HealthStates((Guid)r.Parameters[139]));
            _operations.Add(MessageSubCode.GetStationBuildingDamagesDefender, r => HealthStates((Guid)r.Parameters[139]));
            // What joining reads besides: the player's events (those of its state). An events
            // area's registration, made after this one, replaces it.
            _operations[MessageSubCode.GetParticipatedEvents] = r => _state.ParticipatedEvents ?? new EventDataCommon[0];
            _operations.Add(MessageSubCode.GetEditor, r => new StationBuildingEditorCommon { PlayerId = OwnAlliance().Editor });
            _operations.Add(MessageSubCode.StartEditMode, r => SetEditor(_state.Player.Id));
            _operations.Add(MessageSubCode.StopEditMode, r => SetEditor(Guid.Empty));
            RegisterAllianceWindowOperations();
        }

        // The alliance a request names under AllianceId, else the player's own.
        AllianceRecord AllianceOf(OperationRequest request)
        {
            MakeAllianceWorld();
            object id;
            var allianceId = request.Parameters.TryGetValue((byte)ParameterCode.AllianceId, out id) ? (Guid)id : _state.Player.AllianceId;
            AllianceRecord alliance;
            if (!_alliances.TryGetValue(allianceId, out alliance))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return alliance;
        }

        AllianceRecord OwnAlliance()
        {
            MakeAllianceWorld();
            AllianceRecord alliance;
            if (!_alliances.TryGetValue(_state.Player.AllianceId, out alliance))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return alliance;
        }

        AllianceMemberCommon OwnMember(AllianceRecord alliance)
        {
            return alliance.Members.First(m => m.PlayerId == _state.Player.Id);
        }

        // The world beside the player, made on first use (the alliance areas of a cluster follow
        // from the galaxy map configuration).
        void MakeAllianceWorld()
        {
            if (_allianceWorldMade)
            {
                return;
            }
            _allianceWorldMade = true;
            var clusterId = _state.Player.ClusterId;
            var areaId = ClusterLogic.GetReservedAreaIds(clusterId, AreaType.Alliance).Last();
            var nova = NewAlliance(NovaAllianceId, "nova", clusterId, areaId, NovaLeaderId);
            // At level 2: its second normal orbit leaves room for a player who joins.
            nova.Alliance.Level = 2;
            nova.Members.Add(new AllianceMemberCommon { PlayerId = NovaMemberId, RoleType = (byte)AllianceRoleType.Member, MemberJoinedTime = DateTime.UtcNow, LastLoginTime = DateTime.UtcNow });
            nova.GemDonations.Add(NovaDonationId, 5);
            _otherPlayers.Add(NovaLeaderId, new OtherPlayer { Name = "vega", Level = 5, AllianceId = NovaAllianceId });
            _otherPlayers.Add(NovaMemberId, new OtherPlayer { Name = "rigel", Level = 3, AllianceId = NovaAllianceId });
            _otherPlayers.Add(LonePlayerId, new OtherPlayer { Name = "wanderer", Level = 2 });
            _otherPlayers[NovaLeaderId].Slot = FreeSlot(nova);
            _otherPlayers[NovaMemberId].Slot = FreeSlot(nova);
            // Its players viewed from the map as the map's other players are: a record and a station each.
            foreach (var id in new[] { NovaLeaderId, NovaMemberId })
            {
                _players[id] = new PlayerCommon { Id = id, Name = _otherPlayers[id].Name, Level = _otherPlayers[id].Level, ClusterId = clusterId, AreaId = areaId, GalaxySlotNumber = _otherPlayers[id].Slot, AllianceId = NovaAllianceId };
                _stations[id] = PlayerStateBuilder.Station(id, DateTime.UtcNow);
            }
            // Nova's built boost station, which raids can aim at (attackable, the state of a running
            // station that other alliances may raid).
            var station = new AllianceStationCommon { Id = NovaStationId, AllianceId = NovaAllianceId, ClusterId = clusterId, SubType = (int)AllianceStationType.AllianceBoost, Level = 1, State = (int)StationState.Attackable, GalaxySlotNumber = FreeSlot(nova), LastRingChangedTime = DateTime.UtcNow };
            nova.Stations.Add(station);
            // Its core building, the station's main building.
            nova.StationBuildings.Add(station.Id, StationCore(station.Id));
            // And a station of Nova's that a raid it lost destroyed, awaiting its repair (its core
            // building stands, as a won raid leaves it), on the second normal orbit's second slot
            // (the first orbit's last slots stay for the stations that a player who joins brings).
            var destroyed = new AllianceStationCommon { Id = NovaDestroyedStationId, AllianceId = NovaAllianceId, ClusterId = clusterId, SubType = (int)AllianceStationType.AllianceBoost, Level = 1, State = (int)StationState.Destroyed, GalaxySlotNumber = Conf.Instance.AllianceConstant.MaxRelic + AllianceOrbitCalculator.MaxSlotsInNormalOrbit + 1, LastRingChangedTime = DateTime.UtcNow };
            nova.Stations.Add(destroyed);
            nova.StationBuildings.Add(destroyed.Id, StationCore(destroyed.Id));
            // A second station like the first, on the second normal orbit's first slot (a player
            // who joins has his planet on that orbit's first slot left).
            var second = new AllianceStationCommon { Id = NovaSecondStationId, AllianceId = NovaAllianceId, ClusterId = clusterId, SubType = (int)AllianceStationType.AllianceBoost, Level = 1, State = (int)StationState.Attackable, GalaxySlotNumber = Conf.Instance.AllianceConstant.MaxRelic + AllianceOrbitCalculator.MaxSlotsInNormalOrbit, LastRingChangedTime = DateTime.UtcNow };
            nova.Stations.Add(second);
            nova.StationBuildings.Add(second.Id, StationCore(second.Id));
            // A third, at the second normal orbit's last slot: an alliance's first raid of two.
            var third = new AllianceStationCommon { Id = NovaThirdStationId, AllianceId = NovaAllianceId, ClusterId = clusterId, SubType = (int)AllianceStationType.AllianceBoost, Level = 1, State = (int)StationState.Attackable, GalaxySlotNumber = Conf.Instance.AllianceConstant.MaxRelic + 2 * AllianceOrbitCalculator.MaxSlotsInNormalOrbit - 1, LastRingChangedTime = DateTime.UtcNow };
            nova.Stations.Add(third);
            nova.StationBuildings.Add(third.Id, StationCore(third.Id));
            // And one that a raid destroyed whose repair its leader started, at the slot before the
            // third's: its members contribute to it.
            var repairing = new AllianceStationCommon { Id = NovaRepairingStationId, AllianceId = NovaAllianceId, ClusterId = clusterId, SubType = (int)AllianceStationType.AllianceBoost, Level = 1, State = (int)StationState.Repairing, RepairId = Guid.NewGuid(), RepairStartedTime = DateTime.UtcNow, GalaxySlotNumber = third.GalaxySlotNumber - 1, LastRingChangedTime = DateTime.UtcNow };
            nova.Stations.Add(repairing);
            nova.StationBuildings.Add(repairing.Id, StationCore(repairing.Id));
            // And one under another alliance's raid, at the slot before that: the raid damaged its
            // core building, whose heal its leader started; its members send their drones to it.
            var raided = new AllianceStationCommon { Id = NovaRaidedStationId, AllianceId = NovaAllianceId, ClusterId = clusterId, SubType = (int)AllianceStationType.AllianceBoost, Level = 1, State = (int)StationState.Attackable, GalaxySlotNumber = repairing.GalaxySlotNumber - 1, LastRingChangedTime = DateTime.UtcNow };
            nova.Stations.Add(raided);
            var core = new BuildingCommon { Id = Guid.NewGuid(), PlayerId = raided.Id, Type = (byte)BuildingType.CommandCenter1, Level = 1, UpdateTimeStamp = DateTime.UtcNow, LastGatheredTimeStamp = DateTime.UtcNow };
            nova.StationBuildings.Add(raided.Id, new List<BuildingCommon> { core });
            _raids.Add(new AllianceRaidCommon
            {
                AttackerAllianceId = Guid.NewGuid(), AttackerAllianceName = "orion", AllianceRaidId = Guid.NewGuid(), TargetAllianceId = NovaAllianceId, TargetId = raided.Id,
                StartTime = DateTime.UtcNow, EndTime = DateTime.UtcNow.AddSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds), ClusterId = clusterId, AreaId = areaId
            });
            _buildingHealths.Add(core.Id, new BuildingHealthStateCommon { Id = core.Id, Health = Conf.Instance.GetBuildingConstant(BuildingType.CommandCenter1).MaxHealth[1] / 2 });
            _stationHeals.Add(core.Id, new StationBuildingHealCommon { BuildingId = core.Id, TimeStarted = DateTime.UtcNow });
        }

        AllianceRecord NewAlliance(Guid id, string name, Guid clusterId, int areaId, Guid leaderId)
        {
            var alliance = new AllianceRecord
            {
                Alliance = new AllianceCommon { Id = id, Name = name, ClusterId = clusterId, AreaId = areaId, Level = 1, AllianceCredit = Conf.Instance.AllianceConstant.DefaultCredit }
            };
            alliance.Members.Add(new AllianceMemberCommon { PlayerId = leaderId, RoleType = (byte)AllianceRoleType.Leader, MemberJoinedTime = DateTime.UtcNow, LastLoginTime = DateTime.UtcNow });
            // The stations that every alliance starts with (its bank), built and active.
            foreach (var constant in Conf.Instance.AllianceConstant.DefaultAllianceStations ?? new DefaultAllianceStationConstant[0])
            {
                var station = new AllianceStationCommon { Id = Guid.NewGuid(), AllianceId = id, ClusterId = clusterId, SubType = (int)constant.SubType, Level = constant.Level, State = (int)StationState.Active, GalaxySlotNumber = constant.GalaxySlotNumber, LastRingChangedTime = DateTime.UtcNow };
                alliance.Stations.Add(station);
                alliance.StationBuildings.Add(station.Id, new List<BuildingCommon>());
            }
            _alliances.Add(id, alliance);
            return alliance;
        }

        // A new alliance in a free alliance area of a cluster, its founder the player as leader.
        object CreateAlliance(string name, byte areaId, Guid clusterId, int gems)
        {
            MakeAllianceWorld();
            if (string.IsNullOrEmpty(name) || _state.Player.AllianceId != Guid.Empty || gems < 0 || gems > _state.Player.Gems
                || !ClusterLogic.IsAreaOfType(clusterId, areaId, AreaType.Alliance)
                || _alliances.Values.Any(a => a.Members.Count > 0 && (a.Alliance.Name == name || (a.Alliance.ClusterId == clusterId && a.Alliance.AreaId == areaId))))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var cost = Conf.Instance.AllianceConstant.ResourceCost;
            // Gems cover what the resources lack.
            _state.Player.Credit = Math.Max(0, _state.Player.Credit - cost.Credit);
            _state.Player.Plastic = Math.Max(0, _state.Player.Plastic - cost.Plastic);
            _state.Player.Alloy = Math.Max(0, _state.Player.Alloy - cost.Alloy);
            _state.Player.Exo = Math.Max(0, _state.Player.Exo - cost.Exo);
            _state.Player.Gems -= gems;
            var alliance = NewAlliance(Guid.NewGuid(), name, clusterId, areaId, _state.Player.Id);
            MoveIntoAlliance(alliance);
            return true;
        }

        object JoinAlliance(Guid allianceId)
        {
            MakeAllianceWorld();
            AllianceRecord alliance;
            if (!_alliances.TryGetValue(allianceId, out alliance))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (_state.Player.AllianceId != Guid.Empty)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (alliance.Members.Count >= Conf.Instance.AllianceConstant.PlayerSlots[alliance.Alliance.Level])
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            alliance.Members.Add(new AllianceMemberCommon { PlayerId = _state.Player.Id, RoleType = (byte)AllianceRoleType.Member, MemberJoinedTime = DateTime.UtcNow, LastLoginTime = DateTime.UtcNow });
            MoveIntoAlliance(alliance);
            return true;
        }

        // The player's planet moves into the alliance's area, to its first free slot.
        void MoveIntoAlliance(AllianceRecord alliance)
        {
            var player = _state.Player;
            if (RelicsAllianceId == Guid.Empty)
            {
                RelicsAllianceId = alliance.Alliance.Id;
            }
            if (_homeAreaId == null)
            {
                _homeAreaId = player.AreaId;
                _homeSlot = player.GalaxySlotNumber;
            }
            // The stations that the player's state holds stand with his alliance, each with its core
            // in its scene (as Nova's stations).
            foreach (var station in _state.Stations ?? new AllianceStationCommon[0])
            {
                station.AllianceId = alliance.Alliance.Id;
                station.ClusterId = alliance.Alliance.ClusterId;
                alliance.Stations.Add(station);
                alliance.StationBuildings[station.Id] = StationCore(station.Id);
            }
            player.GalaxySlotNumber = FreeSlot(alliance);
            player.AllianceId = alliance.Alliance.Id;
            player.ClusterId = alliance.Alliance.ClusterId;
            player.AreaId = alliance.Alliance.AreaId;
            player.LastRingChangedTime = DateTime.UtcNow;
        }

        // The player leaves; a leader hands the lead to the longest member. An alliance left empty
        // is dropped. The planet goes back to its home slot.
        object LeaveAlliance()
        {
            var alliance = OwnAlliance();
            var own = OwnMember(alliance);
            alliance.Members.Remove(own);
            alliance.Stations.RemoveAll(s => _state.Stations != null && _state.Stations.Contains(s));
            // An alliance left empty gives up its running raids.
            foreach (var raid in _raids.Where(r => alliance.Members.Count == 0 && r.AttackerAllianceId == alliance.Alliance.Id && !r.IsCompleted))
            {
                raid.IsCompleted = true;
            }
            if (alliance.Members.Count > 0 && own.RoleType == (byte)AllianceRoleType.Leader)
            {
                alliance.Members.OrderBy(m => m.MemberJoinedTime).First().RoleType = (byte)AllianceRoleType.Leader;
            }
            DropIfEmpty(alliance);
            _state.Player.AllianceId = Guid.Empty;
            _state.Player.AreaId = _homeAreaId.Value;
            _state.Player.GalaxySlotNumber = _homeSlot;
            _state.Player.LastRingChangedTime = DateTime.UtcNow;
            return true;
        }

        // Role changes are the leader's and officers'; handing the lead on makes the leader an
        // officer.
        object SetRole(Guid playerId, AllianceRoleType role)
        {
            var alliance = OwnAlliance();
            var own = OwnMember(alliance);
            var target = alliance.Members.FirstOrDefault(m => m.PlayerId == playerId);
            if (target == null)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (target == own || own.RoleType != (byte)AllianceRoleType.Leader && (own.RoleType != (byte)AllianceRoleType.Officer || role == AllianceRoleType.Leader || target.RoleType == (byte)AllianceRoleType.Leader))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (role == AllianceRoleType.Leader)
            {
                own.RoleType = (byte)AllianceRoleType.Officer;
            }
            var promoted = RoleRank((AllianceRoleType)target.RoleType) < RoleRank(role);
            target.RoleType = (byte)role;
            PublishRoleChanged(alliance, _state.Player.Id, playerId, role, promoted);
            return true;
        }

        // The roles from the lowest: Member, Constructor, Officer, TemporaryLeader, Leader.
        static int RoleRank(AllianceRoleType role)
        {
            return Array.IndexOf(new[] { AllianceRoleType.Member, AllianceRoleType.Constructor, AllianceRoleType.Officer, AllianceRoleType.TemporaryLeader, AllianceRoleType.Leader }, role);
        }

        // An alliance that no member is left in is no more.
        void DropIfEmpty(AllianceRecord alliance)
        {
            if (alliance.Members.Count == 0)
            {
                _alliances.Remove(alliance.Alliance.Id);
            }
        }

        object Kick(Guid playerId)
        {
            var alliance = OwnAlliance();
            var own = OwnMember(alliance);
            var target = alliance.Members.FirstOrDefault(m => m.PlayerId == playerId);
            if (target == null)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (target == own || target.RoleType == (byte)AllianceRoleType.Leader
                || own.RoleType != (byte)AllianceRoleType.Leader && own.RoleType != (byte)AllianceRoleType.Officer)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            alliance.Members.Remove(target);
            _otherPlayers[playerId].AllianceId = Guid.Empty;
            _otherPlayers[playerId].Slot = 0;
            KnownPlayerAlliance(playerId, Guid.Empty);
            PublishPlayerKicked(alliance, playerId);
            return true;
        }

        // The alliance of a player that GetPlayer answers follows his joining and kick.
        void KnownPlayerAlliance(Guid playerId, Guid allianceId)
        {
            PlayerCommon known;
            if (_players.TryGetValue(playerId, out known))
            {
                known.AllianceId = allianceId;
            }
        }

        // An invite to a player in no alliance; that player is not online and accepts at once.
        object Invite(Guid playerId)
        {
            var alliance = OwnAlliance();
            OtherPlayer target;
            if (!_otherPlayers.TryGetValue(playerId, out target))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (target.AllianceId != Guid.Empty)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (alliance.Members.Count >= Conf.Instance.AllianceConstant.PlayerSlots[alliance.Alliance.Level])
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            alliance.Members.Add(new AllianceMemberCommon { PlayerId = playerId, RoleType = (byte)AllianceRoleType.Member, MemberJoinedTime = DateTime.UtcNow, LastLoginTime = DateTime.UtcNow });
            target.AllianceId = alliance.Alliance.Id;
            target.Slot = FreeSlot(alliance);
            KnownPlayerAlliance(playerId, target.AllianceId);
            PublishPlayerJoined(alliance, playerId, target.Name);
            return true;
        }

        // Moves the player's planet or a station of the alliance to a free slot of a normal orbit
        // that the alliance's level opens, where its orbit has room for it.
        object MoveInAlliance(Guid objectId, short slot)
        {
            var alliance = OwnAlliance();
            var constant = Conf.Instance.AllianceConstant;
            var orbit = AllianceOrbitCalculator.GetOrbitIndex(slot);
            var station = alliance.Stations.FirstOrDefault(s => s.Id == objectId);
            if (orbit == 0 || orbit >= constant.Orbits[alliance.Alliance.Level] || SlotsTaken(alliance).Contains(slot)
                || !AreaAllows(alliance, slot, new NewGalaxyObjectCommon { TargetId = objectId, Type = (byte)(station == null ? GalaxyObjectType.Player : GalaxyObjectType.Station), SubType = (byte)(station == null ? 0 : station.SubType) }))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (objectId == _state.Player.Id)
            {
                _state.Player.GalaxySlotNumber = slot;
                _state.Player.LastRingChangedTime = DateTime.UtcNow;
                return true;
            }
            if (station == null)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            station.GalaxySlotNumber = slot;
            station.LastRingChangedTime = DateTime.UtcNow;
            return true;
        }

        // A gem donation of the player's alliance, once a player: its gems go to the player.
        object RedeemGemDonation(Guid donationId)
        {
            var alliance = OwnAlliance();
            int gems;
            if (!alliance.GemDonations.TryGetValue(donationId, out gems) || _redeemedDonations.Any(d => d.DonationId == donationId))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            _state.Player.Gems += gems;
            _redeemedDonations.Add(new AllianceGemDonationRedeemCommon { DonationId = donationId });
            return true;
        }

        // The boosts of the alliance's built booster stations that it holds: each a planet
        // cultivator's boost, ready again once its load time has passed since the player last used it.
        PersonalAllianceBoostCommon[] PersonalBoosts()
        {
            return OwnAlliance().Stations
                .Where(s => s.SubType == (int)AllianceStationType.BoosterStation && (s.State == (int)StationState.AllianceOwned || s.State == (int)StationState.Defended) && s.Level > 0)
                .Select(s =>
                {
                    var used = _boostsUsed.TryGetValue(s.Id, out var last) ? last : DateTime.MinValue;
                    var ready = used == DateTime.MinValue ? DateTime.UtcNow : used.AddSeconds(Conf.Instance.BoostConstant.PlanetCultivatorBoostConstant.LoadTimeSeconds);
                    return new PersonalAllianceBoostCommon { StationId = s.Id, StationLevel = s.Level, Type = Common.Enum.BoostType.PlanetCultivator, LastUsedTime = used, NextBoostReady = ready };
                })
                .ToArray();
        }

        // A booster station's boost, once ready, takes the station level's share off the time left
        // to the planet's construction. The answer is the planet as it stood, which the client cuts
        // by the same share.
        BuildingCommon ActivatePlanetCultivator(Guid stationId)
        {
            var boost = PersonalBoosts().FirstOrDefault(b => b.StationId == stationId);
            var planet = _state.Buildings.First(b => b.Type == (byte)BuildingType.Planet);
            var now = DateTime.UtcNow;
            if (boost == null || now < boost.NextBoostReady || !planet.IsUpgrading)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var answer = new BuildingCommon { Id = planet.Id, PlayerId = planet.PlayerId, Type = planet.Type, Level = planet.Level, IsUpgrading = true, PositionX = planet.PositionX, PositionY = planet.PositionY, UpdateTimeStamp = planet.UpdateTimeStamp, LastGatheredTimeStamp = planet.LastGatheredTimeStamp };
            var timeLeft = BuildingConstructionLogic.GetTimeLeft(planet, now);
            planet.UpdateTimeStamp = planet.UpdateTimeStamp.AddSeconds(-(int)(timeLeft.TotalSeconds / 100 * Conf.Instance.BoostConstant.PlanetCultivatorBoostConstant.BoostPercentage[boost.StationLevel]));
            _boostsUsed[stationId] = now;
            return answer;
        }

        // A station of the player's alliance, which only its leader, officers and constructors
        // manage.
        AllianceStationCommon OwnStation(Guid stationId)
        {
            var alliance = OwnAlliance();
            var station = alliance.Stations.FirstOrDefault(s => s.Id == stationId);
            if (station == null || OwnMember(alliance).RoleType == (byte)AllianceRoleType.Member)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return station;
        }

        // Whether the alliance's area with the object in the slot (moved there, if it stood in
        // the area) keeps the level's limits and its orbit's (stations, players, all), as the
        // client's build mode checks them.
        bool AreaAllows(AllianceRecord alliance, short slot, NewGalaxyObjectCommon placed)
        {
            var objects = new List<NewGalaxyObjectContainerCommon>();
            AddAllianceAreaObjects(alliance.Alliance.ClusterId, (byte)alliance.Alliance.AreaId, objects);
            objects.Add(new NewGalaxyObjectContainerCommon { Slot = (byte)_state.Player.GalaxySlotNumber, GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = _state.Player.Id, Type = (byte)GalaxyObjectType.Player } });
            var area = objects.Where(o => placed.TargetId == Guid.Empty || o.GalaxyObjectCommon.TargetId != placed.TargetId).ToDictionary(o => o.Slot, o => o.GalaxyObjectCommon);
            area[(byte)slot] = placed;
            return AllianceOrbitCalculator.CheckThatAreaIsValid(area, alliance.Alliance.Level, new[] { (byte)slot });
        }

        NewGalaxyObjectCommon CreateStation(byte subType, short slot)
        {
            var alliance = OwnAlliance();
            var constant = Conf.Instance.AllianceConstant;
            var orbit = AllianceOrbitCalculator.GetOrbitIndex(slot);
            if (OwnMember(alliance).RoleType == (byte)AllianceRoleType.Member || orbit == 0 || orbit >= constant.Orbits[alliance.Alliance.Level]
                || SlotsTaken(alliance).Contains(slot) || !AreaAllows(alliance, slot, new NewGalaxyObjectCommon { Type = (byte)GalaxyObjectType.Station, SubType = subType }))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var station = new AllianceStationCommon
            {
                Id = Guid.NewGuid(), AllianceId = alliance.Alliance.Id, ClusterId = alliance.Alliance.ClusterId, SubType = subType, Level = 0,
                IsUpgrading = true, State = (int)StationState.Active, GalaxySlotNumber = slot, LastRingChangedTime = DateTime.UtcNow
            };
            alliance.Stations.Add(station);
            alliance.StationBuildings.Add(station.Id, new List<BuildingCommon>());
            return new NewGalaxyObjectCommon { TargetId = station.Id, Type = (byte)GalaxyObjectType.Station, SubType = subType, Level = 0 };
        }

        // A contribution to a station's construction or upgrade, counted as the client's donation
        // panel counts it: each adds the level's single donation of its resource, however paid
        // (the resource, the resource the player has and gems for the rest, or gems alone), and
        // the level is reached once the bars cover the level's upgrade cost.
        object Contribute(Guid stationId, int amount, CurrencyType currency, ResourceUseType useType, int gems)
        {
            var alliance = OwnAlliance();
            var station = alliance.Stations.FirstOrDefault(s => s.Id == stationId);
            var player = _state.Player;
            var owned = currency == CurrencyType.Plastic ? player.Plastic : currency == CurrencyType.Alloy ? player.Alloy : currency == CurrencyType.Exo ? player.Exo : -1;
            if (station == null || !station.IsUpgrading || owned < 0)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var logic = new StationContributionLogic(station);
            var single = logic.GetSingleContributionCostForType(currency);
            var gemsDue = useType == ResourceUseType.BuyWithGems ? logic.SolveGemsForContribution(currency)
                : useType == ResourceUseType.BuyMissingResourcesWithGems ? new Common.Logic.GemConversion.GemConversionLogic().MaterialToGem(single - amount) : 0;
            var paid = useType == ResourceUseType.BuyWithGems ? amount == 0 : useType == ResourceUseType.BuyMissingResourcesWithGems ? amount < single : amount >= single;
            if (!paid || amount < 0 || amount > owned || gems < gemsDue || gems > player.Gems)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (currency == CurrencyType.Plastic) { player.Plastic -= amount; }
            else if (currency == CurrencyType.Alloy) { player.Alloy -= amount; }
            else { player.Exo -= amount; }
            player.Gems -= gems;
            logic.IncreaseContributed(currency, single);
            // The donation achievement of the resource advances by a single donation's cost, as the
            // client's achievements count a donation whatever part of it the gems paid.
            AdvanceAchievement(currency == CurrencyType.Plastic ? AchievementType.DonatePlastic : currency == CurrencyType.Alloy ? AchievementType.DonateAlloy : AchievementType.DonateExo, single);
            // Only a donation of resources starts the panel's cooldown.
            if (useType != ResourceUseType.BuyWithGems)
            {
                _lastContributed[stationId] = DateTime.UtcNow;
            }
            if (logic.IsUpgradeDone)
            {
                station.Level++;
                station.IsUpgrading = false;
                station.PlasticContributed = station.AlloyContributed = station.ExoContributed = 0;
                _gateChargeStarts[station.Id] = DateTime.UtcNow;
            }
            return true;
        }

        object StartUpgrade(AllianceStationCommon station)
        {
            if (station.IsUpgrading || station.Level == 0)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            station.IsUpgrading = true;
            return true;
        }

        // A built station's state: active or inactive; a destroyed one only goes to repair.
        object SetStationState(AllianceStationCommon station, StationState state)
        {
            if (station.Level == 0 || station.State == (int)StationState.Destroyed || station.State == (int)StationState.Repairing)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            // A gate deactivated keeps what it charged; activated, it charges on from there.
            if (station.State == (int)StationState.Active && state != StationState.Active)
            {
                var charge = WarpGateCharge(station);
                _gateCharges[station.Id] = charge.SecondsCharged + (int)(DateTime.UtcNow - charge.ChargeStarted).TotalSeconds;
            }
            station.State = (int)state;
            station.DeactivationTime = state == StationState.Inactive ? DateTime.UtcNow : DateTime.MinValue;
            _gateChargeStarts[station.Id] = DateTime.UtcNow;
            return true;
        }

        object StartRepair(AllianceStationCommon station)
        {
            // The repair that the map offers on a station destroyed in a raid.
            if (station.State != (int)StationState.Destroyed)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            station.State = (int)StationState.Repairing;
            station.RepairId = Guid.NewGuid();
            station.RepairStartedTime = DateTime.UtcNow;
            return true;
        }

        // A warp gate charges while it stands active: what it charged before (kept while it was
        // inactive, none once a raid used it) and the start of its charging since, to which the
        // client adds the time that has passed, up to the charge time.
        WarpGateChargeCommon WarpGateCharge(AllianceStationCommon station)
        {
            var active = station.State == (int)StationState.Active && station.Level > 0;
            var full = Conf.Instance.AllianceRaidConstant.WarpGateChargeTimeSeconds;
            var started = _gateChargeStarts.TryGetValue(station.Id, out var start) ? start : station.LastRingChangedTime;
            var charged = Math.Min(full, _gateCharges.TryGetValue(station.Id, out var stored) ? stored : 0);
            return new WarpGateChargeCommon { AllianceId = station.AllianceId, StationId = station.Id, ChargeStarted = active ? started : DateTime.UtcNow, IsCharging = active, SecondsCharged = charged };
        }

        // A contribution of credits (gems cover what the player lacks) to a destroyed station's
        // running repair: the repair moves on by the time that the credits buy; a repair done
        // leaves the station active. The repair counts among the player's.
        object ContributeToRepair(Guid stationId, int amount, int gems)
        {
            var station = OwnAlliance().Stations.FirstOrDefault(s => s.Id == stationId);
            var player = _state.Player;
            if (station == null || station.State != (int)StationState.Repairing || amount <= 0 || gems < 0 || gems > player.Gems || player.Credit + gems < amount
                || amount > Assets.UnityPackages.Common.Logic.StationRepairLogic.MaxAmount(station, DateTime.UtcNow))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            player.Credit -= Math.Min(player.Credit, amount);
            player.Gems -= gems;
            var type = (AllianceStationType)(byte)station.SubType;
            station.RepairStartedTime = station.RepairStartedTime.AddSeconds(-Assets.UnityPackages.Common.Logic.StationRepairLogic.ConvertToSeconds(type, station.Level, amount));
            if (!_repairsContributed.Contains(station.RepairId))
            {
                _repairsContributed.Add(station.RepairId);
            }
            if (Assets.UnityPackages.Common.Logic.StationRepairLogic.MaxAmount(station, DateTime.UtcNow) <= 0)
            {
                station.State = (int)StationState.Active;
            }
            return true;
        }

        List<BuildingCommon> StationBuildings(Guid allianceId, Guid stationId)
        {
            MakeAllianceWorld();
            AllianceRecord alliance;
            List<BuildingCommon> buildings;
            // Relics: a relic of the player's alliance stands in its scene as its core.
            if (_alliances.TryGetValue(allianceId, out alliance) && !alliance.StationBuildings.ContainsKey(stationId) && AllianceRelics(allianceId).Any(r => r.RelicId == stationId))
            {
                alliance.StationBuildings.Add(stationId, StationCore(stationId));
            }
            if (!_alliances.TryGetValue(allianceId, out alliance) || !alliance.StationBuildings.TryGetValue(stationId, out buildings))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return buildings;
        }

        BuildingCommon OwnStationBuilding(Guid stationId, Guid buildingId)
        {
            var building = StationBuildings(OwnStation(stationId).AllianceId, stationId).FirstOrDefault(b => b.Id == buildingId);
            if (building == null)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return building;
        }

        object CreateStationBuilding(AllianceStationCommon station, Guid buildingId, byte type, float x, float y)
        {
            var buildings = StationBuildings(station.AllianceId, station.Id);
            if (buildings.Any(b => b.Id == buildingId))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            buildings.Add(new BuildingCommon { Id = buildingId, PlayerId = station.Id, Type = type, Level = 1, PositionX = x, PositionY = y, UpdateTimeStamp = DateTime.UtcNow, LastGatheredTimeStamp = DateTime.UtcNow });
            return true;
        }

        object MoveStationBuildings(AllianceStationCommon station, BuildingMovementCommon[] movements)
        {
            var buildings = StationBuildings(station.AllianceId, station.Id);
            foreach (var movement in movements)
            {
                var building = buildings.FirstOrDefault(b => b.Id == movement.BuildingId);
                if (building != null)
                {
                    building.PositionX = movement.X;
                    building.PositionY = movement.Y;
                }
            }
            return true;
        }

        object UpgradeStationBuilding(BuildingCommon building)
        {
            building.Level++;
            building.UpdateTimeStamp = DateTime.UtcNow;
            return true;
        }

        // A heal brings a station building back to its full health once the heal's length has
        // passed; until then the heal stands among the station's heals.
        object HealStationBuilding(BuildingCommon building)
        {
            _stationHeals[building.Id] = new StationBuildingHealCommon { BuildingId = building.Id, TimeStarted = DateTime.UtcNow };
            building.UpdateTimeStamp = DateTime.UtcNow;
            return true;
        }

        void FinishHeals()
        {
            var length = TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.HealLengthSeconds);
            foreach (var heal in _stationHeals.Values.Where(h => DateTime.UtcNow >= h.TimeStarted + length).ToArray())
            {
                _stationHeals.Remove(heal.BuildingId);
                _healDrones.Remove(heal.BuildingId);
                _buildingHealths.Remove(heal.BuildingId);
            }
        }

        // The heals running on a station's buildings, with the drones sent to each.
        StationBuildingHealDataCommon[] StationBuildingHeals(Guid allianceId, Guid stationId)
        {
            FinishHeals();
            return StationBuildings(allianceId, stationId).Where(b => _stationHeals.ContainsKey(b.Id))
                .Select(b => new StationBuildingHealDataCommon { StationBuildingHeal = _stationHeals[b.Id], HealDrones = _healDrones.TryGetValue(b.Id, out var drones) ? drones.ToArray() : new HealDroneCommon[0] }).ToArray();
        }

        // A member sends his drone to a building of his alliance's station that is being healed:
        // one drone a player, up to the raid constant's drones a building; one of his heal drones.
        object SendHealDrone(Guid stationId, Guid buildingId)
        {
            var alliance = OwnAlliance();
            FinishHeals();
            if (!alliance.Stations.Any(s => s.Id == stationId) || !StationBuildings(alliance.Alliance.Id, stationId).Any(b => b.Id == buildingId) || !_stationHeals.ContainsKey(buildingId))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            if (!_healDrones.TryGetValue(buildingId, out var drones))
            {
                _healDrones[buildingId] = drones = new List<HealDroneCommon>();
            }
            if (drones.Count >= Conf.Instance.AllianceRaidConstant.MaxDronesHealingBuilding || drones.Any(d => d.PlayerId == _state.Player.Id))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            SpendDrone(DroneType.HealDrone);
            drones.Add(new HealDroneCommon { PlayerId = _state.Player.Id, SentTime = DateTime.UtcNow });
            return true;
        }

        // A raid of the player's alliance on another alliance's built station, one at a time on a
        // station, for the raid's length; the alliance's members take part in it.
        AllianceRaidCommon StartRaid(Guid targetId, Guid targetAllianceId)
        {
            var alliance = OwnAlliance();
            AllianceRecord target;
            if (targetAllianceId == alliance.Alliance.Id || !_alliances.TryGetValue(targetAllianceId, out target)
                || !target.Stations.Any(s => s.Id == targetId && s.Level > 0) || _raids.Any(r => r.TargetId == targetId && !r.IsCompleted))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var raid = new AllianceRaidCommon
            {
                AttackerAllianceId = alliance.Alliance.Id, AttackerAllianceName = alliance.Alliance.Name, AllianceRaidId = Guid.NewGuid(),
                TargetAllianceId = targetAllianceId, TargetId = targetId, StartTime = DateTime.UtcNow, EndTime = DateTime.UtcNow.AddSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds),
                ClusterId = target.Alliance.ClusterId, AreaId = target.Alliance.AreaId
            };
            _raids.Add(raid);
            // The raid uses the charge of the alliance's warp gates.
            foreach (var gate in alliance.Stations.Where(s => s.SubType == (int)AllianceStationType.WarpGateStation))
            {
                _gateCharges[gate.Id] = 0;
                _gateChargeStarts[gate.Id] = DateTime.UtcNow;
            }
            _raidParticipants[raid.AllianceRaidId] = new HashSet<Guid>(alliance.Members.Select(m => m.PlayerId));
            // The raided station stands attackable while the raid runs.
            target.Stations.First(s => s.Id == targetId).State = (int)StationState.Attackable;
            // The alliance's members hear of it on their alliance's channel.
            PusherClient.PusherBroker.Publish(PusherChannelResolver.GetAllianceChatChannelName(alliance.Alliance.Id), "alliance:raid_started",
                MiniJSON.Json.Serialize(new Dictionary<string, object> { { "PlayerId", _state.Player.Id.ToString() }, { "Name", _state.Player.Name } }));
            return raid;
        }

        // A running raid of the player's alliance (one whose time is over ends).
        AllianceRaidCommon OwnRaid(Guid raidId)
        {
            var raid = _raids.FirstOrDefault(r => r.AllianceRaidId == raidId && r.AttackerAllianceId == _state.Player.AllianceId && !r.IsCompleted);
            if (raid != null && DateTime.UtcNow >= raid.EndTime)
            {
                raid.IsCompleted = true;
                raid = null;
            }
            if (raid == null)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return raid;
        }

        object RaidParticipant(Guid raidId)
        {
            HashSet<Guid> participants;
            if (!_raidParticipants.TryGetValue(raidId, out participants) || !participants.Contains(_state.Player.Id))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return new RaidParticipantCommon();
        }

        RaidAttackCommon LastRaidAttack(Guid raidId)
        {
            RaidAttackCommon attack;
            if (!_lastRaidAttacks.TryGetValue(raidId, out attack))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return attack;
        }

        // An attack within a running raid that the player takes part in, once the last one's
        // cooldown is over: the player's units against the target station's buildings as the raid
        // left them; the alliance pays its start.
        AllianceAttackStartCommon StartRaidAttack(Guid raidId)
        {
            var raid = OwnRaid(raidId);
            RaidParticipant(raidId);
            var constant = Conf.Instance.AllianceRaidConstant;
            RaidAttackCommon last;
            var alliance = OwnAlliance().Alliance;
            var cost = constant.StartAttackCost[_state.Player.Level];
            if (_lastRaidAttacks.TryGetValue(raidId, out last) && DateTime.UtcNow < last.StartTime.AddSeconds(constant.AttackCoolDownSeconds) || alliance.AllianceCredit < cost)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var units = AttackingUnits();
            alliance.AllianceCredit -= cost;
            var station = _alliances[raid.TargetAllianceId].Stations.First(s => s.Id == raid.TargetId);
            var start = new AllianceAttackStartCommon
            {
                AttackId = Guid.NewGuid(), Units = units, TroopHealthBoostLevels = new int[0], DefenceBoostLevels = new int[0], PlanetLevel = PlanetLevel(),
                StationBuildings = StationBuildings(raid.TargetAllianceId, raid.TargetId).ToArray(), HealthStates = HealthStates(raid.TargetId), Raid = raid,
                TargetSubType = station.SubType, TargetLevel = station.Level
            };
            _lastRaidAttacks[raidId] = new RaidAttackCommon { StartTime = DateTime.UtcNow };
            _raidAttacks[start.AttackId] = raidId;
            return start;
        }

        // The player's running attack in a raid.
        AllianceRaidCommon RunningAttack(Guid raidId, Guid attackId)
        {
            Guid attackRaid;
            if (!_raidAttacks.TryGetValue(attackId, out attackRaid) || attackRaid != raidId)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return _raids.First(r => r.AllianceRaidId == raidId);
        }

        // An attack's damage to the target station's buildings (down from each one's maximum
        // health at its level); the last report of a won attack ends the raid won and destroys the
        // station.
        BuildingHealthStateCommon[] DoRaidDamage(Guid raidId, Guid attackId, BuildingDamageStateCommon[] damages, bool isWon, bool isLast)
        {
            var raid = RunningAttack(raidId, attackId);
            var buildings = StationBuildings(raid.TargetAllianceId, raid.TargetId);
            foreach (var damage in damages ?? new BuildingDamageStateCommon[0])
            {
                var building = buildings.FirstOrDefault(b => b.Id == damage.Id);
                if (building == null)
                {
                    continue;
                }
                BuildingHealthStateCommon health;
                if (!_buildingHealths.TryGetValue(building.Id, out health))
                {
                    health = new BuildingHealthStateCommon { Id = building.Id, Health = Conf.Instance.GetBuildingConstant(building.Type).MaxHealth[building.Level] };
                    _buildingHealths.Add(building.Id, health);
                }
                health.Health = Math.Max(0, health.Health - damage.Damage);
                health.IsDestroyed = damage.IsDestroyed || health.Health == 0;
            }
            // A won attack's last report counts a raid, as the client's achievements count its won
            // end; the loot that they count with it is the station view's, none.
            if (isWon && isLast)
            {
                AdvanceAchievement(AchievementType.Raids, 1);
            }
            if (isWon && isLast && !raid.IsCompleted)
            {
                raid.IsCompleted = true;
                raid.Progress = 100;
                _alliances[raid.TargetAllianceId].Stations.First(s => s.Id == raid.TargetId).State = (int)StationState.Destroyed;
            }
            return HealthStates(raid.TargetId);
        }

        // The attack's end: the units that died in it leave the player's stock.
        object EndRaidAttack(Guid raidId, Guid attackId, byte[][] killedUnitIds)
        {
            RunningAttack(raidId, attackId);
            _raidAttacks.Remove(attackId);
            var killed = new HashSet<Guid>((killedUnitIds ?? new byte[0][]).Select(id => new Guid(id)));
            _state.Units = (_state.Units ?? new UnitCommon[0]).Where(u => !killed.Contains(u.Id)).ToArray();
            return true;
        }

        BuildingHealthStateCommon[] HealthStates(Guid stationId)
        {
            FinishHeals();
            var station = _alliances.Values.SelectMany(a => a.Stations).FirstOrDefault(s => s.Id == stationId);
            if (station == null)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            // Each building's health: what raids left it, else its full health at its level.
            return StationBuildings(station.AllianceId, stationId)
                .Select(b => _buildingHealths.ContainsKey(b.Id) ? _buildingHealths[b.Id] : new BuildingHealthStateCommon { Id = b.Id, Health = Conf.Instance.GetBuildingConstant(b.Type).MaxHealth[b.Level] }).ToArray();
        }

        // The loot ships of the raids won that the player took part in, one a raid: its target
        // and end, and the chest it brings (kept, so that the chest once opened is no more brought).
        RaidLootCommon[] RaidLoot()
        {
            return _raids.Where(r => r.IsCompleted && r.Progress == 100 && _raidParticipants.TryGetValue(r.AllianceRaidId, out var players) && players.Contains(_state.Player.Id))
                .Select(r =>
                {
                    if (!_raidRewards.TryGetValue(r.AllianceRaidId, out var reward))
                    {
                        var target = _alliances[r.TargetAllianceId];
                        var station = target.Stations.First(s => s.Id == r.TargetId);
                        reward = _raidRewards[r.AllianceRaidId] = new RaidRewardCommon
                        {
                            RaidId = r.AllianceRaidId, TargetAllianceName = target.Alliance.Name, TargetAllianceLevel = target.Alliance.Level, TargetSubType = station.SubType,
                            TargetType = (int)SubServerCommon.Types.RaidTargetType.AllianceBuilding, Won = true, RaidEndTime = r.EndTime, PlanetLevel = PlanetLevel(), ChestId = Guid.NewGuid()
                        };
                    }
                    return reward;
                })
                .Where(reward => !reward.IsRedeemed)
                .Select(reward => new RaidLootCommon { LootShip = new SocialAttackLootShipCommon { LootShipId = reward.RaidId, StartTime = reward.RaidEndTime }, RaidRewards = new[] { reward } })
                .ToArray();
        }

        // Each won raid's reward by raid id (its loot ship's id), as RaidLoot first gave it.
        readonly Dictionary<Guid, RaidRewardCommon> _raidRewards = new Dictionary<Guid, RaidRewardCommon>();

        object SetEditor(Guid playerId)
        {
            OwnAlliance().Editor = playerId;
            return true;
        }

        RelicCommon[] AllianceRelics(Guid allianceId)
        {
            return allianceId != Guid.Empty && allianceId == RelicsAllianceId && _state.Relics != null ? _state.Relics : new RelicCommon[0];
        }

        HashSet<int> SlotsTaken(AllianceRecord alliance)
        {
            var taken = new HashSet<int>(alliance.Stations.Select(s => s.GalaxySlotNumber));
            foreach (var member in alliance.Members)
            {
                OtherPlayer other;
                if (member.PlayerId == _state.Player.Id)
                {
                    taken.Add(_state.Player.GalaxySlotNumber);
                }
                else if (_otherPlayers.TryGetValue(member.PlayerId, out other) && other.Slot > 0)
                {
                    taken.Add(other.Slot);
                }
            }
            return taken;
        }

        // The first free slot of the normal orbits that the alliance's level opens.
        int FreeSlot(AllianceRecord alliance)
        {
            var constant = Conf.Instance.AllianceConstant;
            var taken = SlotsTaken(alliance);
            var end = constant.MaxRelic + (constant.Orbits[alliance.Alliance.Level] - 1) * AllianceOrbitCalculator.MaxSlotsInNormalOrbit;
            for (var slot = constant.MaxRelic; slot < end; slot++)
            {
                if (!taken.Contains(slot))
                {
                    return slot;
                }
            }
            throw new RefusedException(ErrorCode.OperationDenied);
        }

        // A station's buildings as it is built: its core building, the station's main building.
        static List<BuildingCommon> StationCore(Guid stationId)
        {
            return new List<BuildingCommon> { new BuildingCommon { Id = Guid.NewGuid(), PlayerId = stationId, Type = (byte)BuildingType.CommandCenter1, Level = 1, UpdateTimeStamp = DateTime.UtcNow, LastGatheredTimeStamp = DateTime.UtcNow } };
        }

        // The alliance's core, as its area shows it at slot 253.
        static AllianceStationCommon Core(AllianceRecord alliance)
        {
            return new AllianceStationCommon { Id = alliance.Alliance.Id, AllianceId = alliance.Alliance.Id, ClusterId = alliance.Alliance.ClusterId, SubType = (int)AllianceStationType.Relic, Level = alliance.Alliance.Level, State = (int)StationState.Active, GalaxySlotNumber = 253 };
        }

        // GetAreas: an alliance's area holds the alliance (slot 255), its relic station (253), its
        // stations and its members' planets but the player's own (GetAreas adds that one).
        partial void AddAllianceAreaObjects(Guid clusterId, byte areaId, List<NewGalaxyObjectContainerCommon> objects)
        {
            MakeAllianceWorld();
            var alliance = _alliances.Values.FirstOrDefault(a => a.Members.Count > 0 && a.Alliance.ClusterId == clusterId && a.Alliance.AreaId == areaId);
            if (alliance == null)
            {
                return;
            }
            var level = alliance.Alliance.Level;
            objects.Add(new NewGalaxyObjectContainerCommon { Slot = 255, GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = alliance.Alliance.Id, Name = alliance.Alliance.Name, Type = (byte)GalaxyObjectType.Alliance, Level = level } });
            objects.Add(new NewGalaxyObjectContainerCommon { Slot = 253, GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = alliance.Alliance.Id, Name = alliance.Alliance.Name, Type = (byte)GalaxyObjectType.Station, SubType = (byte)AllianceStationType.Relic, Level = level } });
            // Relics: those that the alliance holds, one a relic slot that its level opens, from
            // slot 0, and the next one in the overflow slot (254).
            var slots = Conf.Instance.AllianceConstant.RelicSlots[level];
            objects.AddRange(AllianceRelics(alliance.Alliance.Id).Take(slots + 1).Select((relic, slot) => new NewGalaxyObjectContainerCommon { Slot = slot < slots ? (byte)slot : AreaConstant.RELIC_OVERFLOW_SLOT, GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = relic.RelicId, Type = (byte)GalaxyObjectType.Relic, SubType = (byte)relic.RelicType, Level = (byte)relic.Level } }));
            foreach (var station in alliance.Stations)
            {
                objects.Add(new NewGalaxyObjectContainerCommon { Slot = (byte)station.GalaxySlotNumber, GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = station.Id, Type = (byte)GalaxyObjectType.Station, SubType = (byte)station.SubType, Level = (byte)station.Level } });
            }
            foreach (var member in alliance.Members.Where(m => m.PlayerId != _state.Player.Id))
            {
                var other = _otherPlayers[member.PlayerId];
                objects.Add(new NewGalaxyObjectContainerCommon { Slot = (byte)other.Slot, GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = member.PlayerId, Name = other.Name, Type = (byte)GalaxyObjectType.Player, Level = other.Level } });
            }
        }
    }
}
