// Part of the game-server stand-in: scouting, attacks and their replays. Another player (a rival in a
// planet slot of the one player's home area) stands on the map to be scouted and attacked, as does
// each other player with a station here; scouts, the drones they use, attack costs, lost units, the
// loot taken, a won player attack's capture and the recorded battles are kept so that a later read
// shows them.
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
        // The rival's planet slot in the one player's home area: a planet slot that the client draws
        // from that area's hash under the shipped galaxy map constants (its others are 1, 4 and 13).
        public const byte RivalSlot = 9;

        PlayerCommon _rival;
        // The other players' stations by player id: each area adds its players' (GameServerStandIn.Map.cs).
        readonly Dictionary<Guid, BuildingCommon[]> _stations = new Dictionary<Guid, BuildingCommon[]>();
        // The player each started player attack is on.
        readonly Dictionary<Guid, PlayerCommon> _defenders = new Dictionary<Guid, PlayerCommon>();
        readonly List<IdTargetScoutCommon> _targetScouts = new List<IdTargetScoutCommon>();
        readonly List<BotsScoutCommon> _botsScouts = new List<BotsScoutCommon>();
        // Started attacks by id: the start the client got, its type and, once ended, its inputs.
        readonly Dictionary<Guid, ReplayCommon> _battles = new Dictionary<Guid, ReplayCommon>();
        // What each started attack loots when the attacker wins.
        readonly Dictionary<Guid, ResourceGroupConstant> _loots = new Dictionary<Guid, ResourceGroupConstant>();

        public PlayerCommon Rival
        {
            get { return _rival; }
        }

        // Another player's station as this server keeps it.
        public BuildingCommon[] StationOf(Guid playerId)
        {
            return _stations[playerId];
        }

        partial void RegisterBattleOperations()
        {
            var player = _state.Player;
            _rival = new PlayerCommon
            {
                Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b01"),
                ClusterId = player.ClusterId,
                AreaId = player.AreaId,
                GalaxySlotNumber = RivalSlot,
                Name = "Rival",
                NameSuffix = 2,
                Credit = 2000,
                Plastic = 2000,
                Alloy = 1000,
                Level = player.Level,
                TotalXP = player.TotalXP,
                Score = 301,
                LastBoonUpdateTime = player.LastBoonUpdateTime,
                LastCapturedTime = player.LastCapturedTime,
                LastRingChangedTime = player.LastRingChangedTime,
            };
            _players[_rival.Id] = _rival;
            _stations[_rival.Id] = PlayerStateBuilder.Station(_rival.Id, player.LastBoonUpdateTime);

            _operations[MessageSubCode.ScoutBots] = r => ScoutBots((GalaxyPositionData)r.Parameters[(byte)ParameterCode.GalaxyPositionData], (bool)r.Parameters[(byte)ParameterCode.UseDrone]);
            _operations[MessageSubCode.ScoutPlayer] = r => ScoutPlayer((Guid)r.Parameters[(byte)ParameterCode.TargetPlayerId], (bool)r.Parameters[(byte)ParameterCode.UseDrone]);
            _operations[MessageSubCode.GetScouts] = r => new ScoutDataCommon { IdTargetScouts = _targetScouts.ToArray(), BotsScouts = _botsScouts.ToArray() };
            _operations[MessageSubCode.StartBotsAttack] = r => StartBotsAttack((string)r.Parameters[(byte)ParameterCode.LayoutId], (int)r.Parameters[(byte)ParameterCode.Gems]);
            _operations[MessageSubCode.StartPlayerAttack] = r => StartPlayerAttack((Guid)r.Parameters[(byte)ParameterCode.TargetPlayerId], (int)r.Parameters[(byte)ParameterCode.Gems]);
            _operations[MessageSubCode.EndAiBattle] = r => EndBattle((Guid)r.Parameters[(byte)ParameterCode.AttackId], (bool)r.Parameters[(byte)ParameterCode.AttackerWon], (byte[][])r.Parameters[(byte)ParameterCode.TargetUnitIds], (byte[])r.Parameters[(byte)ParameterCode.BattleInput]) == null ? null : new EndAiAttackResultCommon();
            _operations[MessageSubCode.EndBattle] = r => EndPlayerAttack((Guid)r.Parameters[(byte)ParameterCode.BattleId], (bool)r.Parameters[(byte)ParameterCode.AttackerWon], (byte[][])r.Parameters[(byte)ParameterCode.TargetUnitIds], (byte[])r.Parameters[(byte)ParameterCode.BattleInput]);
            _operations[MessageSubCode.GetReplay] = r => GetReplay((Guid)r.Parameters[(byte)ParameterCode.BattleId]);

        }

        // The rival in its planet slot of the home area.
        partial void AddBattleObjects(Guid clusterId, byte areaId, List<NewGalaxyObjectContainerCommon> objects)
        {
            if (_rival.ClusterId == clusterId && _rival.AreaId == areaId)
            {
                objects.Add(new NewGalaxyObjectContainerCommon
                {
                    Slot = RivalSlot,
                    GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = _rival.Id, Name = _rival.Name, Type = (byte)GalaxyObjectType.Player, Level = (byte)_rival.Level }
                });
            }
        }

        // A scout with a drone uses one of the player's scout drones.
        void UseScoutDrone(bool useDrone)
        {
            if (!useDrone)
            {
                return;
            }
            SpendDrone(DroneType.Scout);
        }

        // One of the player's drones of a type spent: the drones built since, counted as the client
        // counts them, then one spent.
        void SpendDrone(DroneType type)
        {
            if (!new Common.Logic.DroneLogic(_state.DroneBuildProcesses ?? new DroneBuildProcessCommon[0], _state.Buildings.ToArray(), () => DateTime.UtcNow).TryReduceDroneCount(type))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
        }

        object ScoutBots(GalaxyPositionData position, bool useDrone)
        {
            if (!_botsScouts.Any(s => s.GalaxyPositionData.ClusterId == position.ClusterId && s.GalaxyPositionData.AreaId == position.AreaId && s.GalaxyPositionData.Slot == position.Slot))
            {
                UseScoutDrone(useDrone);
                _botsScouts.Add(new BotsScoutCommon { GalaxyPositionData = position, ScoutTime = DateTime.UtcNow });
            }
            return true;
        }

        ScoutPlayerResultCommon ScoutPlayer(Guid targetId, bool useDrone)
        {
            if (!_stations.ContainsKey(targetId))
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            if (!_targetScouts.Any(s => s.TargetId == targetId))
            {
                UseScoutDrone(useDrone);
                _targetScouts.Add(new IdTargetScoutCommon { TargetId = targetId, ScoutTime = DateTime.UtcNow });
            }
            return new ScoutPlayerResultCommon { Player = _players[targetId], Buildings = _stations[targetId] };
        }

        // The attack's cost in credits for the player's level (the combat's costs unless given), or
        // its gems when the client paid so.
        void PayAttack(int gems, int[] costForPlayerLevel = null)
        {
            var player = _state.Player;
            if (gems > 0)
            {
                if (player.Gems < gems)
                {
                    throw new RefusedException(ErrorCode.OperationDenied);
                }
                player.Gems -= gems;
                return;
            }
            // The player's level by its experience, as the client reckons it, under the configuration
            // this server hands out (the client holds the same).
            var cost = (costForPlayerLevel ?? Conf.Instance.CombatConstant.AttackCostForPlayerLevel)[new Common.Logic.PlayerLevelLogic().ResolveLevel(player.TotalXP)];
            if (player.Credit < cost)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            player.Credit -= cost;
        }

        // The player's trained units go into the attack.
        UnitCommon[] AttackingUnits()
        {
            var units = (_state.Units ?? new UnitCommon[0]).Where(u => !u.IsBuilding).ToArray();
            if (units.Length == 0)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return units;
        }

        AiAttackStartCommon StartBotsAttack(string layoutId, int gems)
        {
            var units = AttackingUnits();
            PayAttack(gems);
            var start = new AiAttackStartCommon { AttackId = Guid.NewGuid(), Units = units, PlanetLevel = PlanetLevel(), LayoutId = layoutId, TroopHealthBoostLevels = new int[0], DefenceBoostLevels = new int[0] };
            _battles[start.AttackId] = new ReplayCommon { BattleId = start.AttackId, AttackType = (int)CommonData.TypeEnums.AttackType.Bots, InitialState = Common.SerializationMethods.Serialize(start), ConfigUrl = _http.ConfigUrl };
            // The bots' loot by their layout and the player's planet level (the game's own loot rules
            // under the configuration this server hands out, which the client holds too).
            var layout = Conf.Instance.BotsConstant.BotsLayouts.FirstOrDefault(l => l.Layout.Id == layoutId || l.Layout.HumanId == layoutId);
            _loots[start.AttackId] = layout == null ? new ResourceGroupConstant() : LootCalculator.GetTotalLootFromBots(layout, start.PlanetLevel);
            return start;
        }

        PlayerAttackStartCommon StartPlayerAttack(Guid targetId, int gems)
        {
            BuildingCommon[] station;
            if (!_stations.TryGetValue(targetId, out station))
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            var defender = _players[targetId];
            var units = AttackingUnits();
            PayAttack(gems);
            var start = new PlayerAttackStartCommon { AttackId = Guid.NewGuid(), Units = units, PlanetLevel = PlanetLevel(), BuildingCommons = station, BoonLevel = (byte)defender.CurrentBoonLevel, TroopHealthBoostLevels = new int[0], DefenceBoostLevels = new int[0] };
            _battles[start.AttackId] = new ReplayCommon { BattleId = start.AttackId, AttackType = (int)CommonData.TypeEnums.AttackType.Player, InitialState = Common.SerializationMethods.Serialize(start), ConfigUrl = _http.ConfigUrl };
            _loots[start.AttackId] = LootCalculator.GetTotalLoot(_state.Player, defender, station, start.PlanetLevel);
            _defenders[start.AttackId] = defender;
            return start;
        }

        int PlanetLevel()
        {
            var planet = _state.Buildings.FirstOrDefault(b => b.Type == (byte)BuildingType.Planet);
            return planet == null ? 1 : planet.Level;
        }

        // Ends a started attack: the units that died leave the player's stock, a won attack's loot
        // goes to the player (up to the station's storage) and from the player it attacked, the
        // inputs are kept for its replay.
        ReplayCommon EndBattle(Guid attackId, bool won, byte[][] killedUnitIds, byte[] inputs)
        {
            ReplayCommon battle;
            if (!_battles.TryGetValue(attackId, out battle) || battle.Inputs != null)
            {
                throw new RefusedException(ErrorCode.InvalidParameters);
            }
            var killed = new HashSet<Guid>((killedUnitIds ?? new byte[0][]).Select(id => new Guid(id)));
            _state.Units = _state.Units.Where(u => !killed.Contains(u.Id)).ToArray();
            if (won)
            {
                var loot = _loots[attackId];
                var player = _state.Player;
                var storage = CollectorCalculator.GetMaxPlayerStorage(_state.Buildings);
                player.Credit = Math.Max(0, Math.Min(player.Credit + loot.Credit, storage.Credit));
                player.Plastic = Math.Max(0, Math.Min(player.Plastic + loot.Plastic, storage.Plastic));
                player.Alloy = Math.Max(0, Math.Min(player.Alloy + loot.Alloy, storage.Alloy));
                player.Exo = Math.Max(0, Math.Min(player.Exo + loot.Exo, storage.Exo));
                PlayerCommon defender;
                if (_defenders.TryGetValue(attackId, out defender))
                {
                    defender.Credit -= Math.Min(loot.Credit, defender.Credit);
                    defender.Plastic -= Math.Min(loot.Plastic, defender.Plastic);
                    defender.Alloy -= Math.Min(loot.Alloy, defender.Alloy);
                    defender.Exo -= Math.Min(loot.Exo, defender.Exo);
                }
            }
            battle.Inputs = inputs ?? new byte[0];
            return battle;
        }

        // Each points chance's percentage (the chance constants' rule) and when it was last worked out.
        readonly Dictionary<string, KeyValuePair<int, DateTime>> _pointsChances = new Dictionary<string, KeyValuePair<int, DateTime>>();
        readonly Random _pointsRandom = new Random();

        // A player attack's end: a won attack captures the player it attacked (his loot over time
        // by the game's capture loot rule, which the loot ship of its resource brings), and may win
        // the player achievement points and his alliance credit, each by its chance. The points are
        // the end screen's: the player's score, as the client keeps it, counts only the points of
        // the daily tasks and chests.
        EndAttackResponseCommon EndPlayerAttack(Guid attackId, bool won, byte[][] killedUnitIds, byte[] inputs)
        {
            EndBattle(attackId, won, killedUnitIds, inputs);
            var response = new EndAttackResponseCommon();
            PlayerCommon defender;
            if (!won || !_defenders.TryGetValue(attackId, out defender))
            {
                return response;
            }
            var now = DateTime.UtcNow;
            var player = _state.Player;
            // A won attack that yields rewards at its level difference counts a base defence, as
            // the client's achievements count it.
            if (new Common.Logic.PlayerLevelLogic().CheckIfYieldsRewards(CommonData.TypeEnums.AttackType.Player, defender.Level - player.Level))
            {
                AdvanceAchievement(AchievementType.BaseDefence, 1);
            }
            var loot = LootCalculator.GetPlayerCaptureLoot(defender.Level, PlanetLevel());
            response.PlayerCaptured = new PlayerCapturedCommon { PlayerId = player.Id, BattleId = attackId, CapturedPlayerId = defender.Id, CaptureTime = now, CaptureLoot = loot.LootAmount, CaptureLootType = (int)loot.LootType };
            _state.Captured.PlayerCaptureds = (_state.Captured.PlayerCaptureds ?? new PlayerCapturedCommon[0]).Concat(new[] { response.PlayerCaptured }).ToArray();
            defender.LastCapturedTime = now;
            response.AchivementPointsWon = WinsPoints("AchievementPoints", Conf.Instance.PlayerConstant.AchievementPointsFromAttackChance, now);
            if (player.AllianceId != Guid.Empty && WinsPoints("AllianceCredit", Conf.Instance.AllianceConstant.AllianceCreditFromAttackChance, now))
            {
                response.AllianceCreditWon = true;
                OwnAlliance().Alliance.AllianceCredit += Conf.Instance.AllianceConstant.AllianceCreditFromAttack[new Common.Logic.PlayerLevelLogic().ResolveLevel(player.TotalXP)];
            }
            return response;
        }

        // Whether points are won by their chance: its percentage renews by its renewal each interval
        // up to its base, and falls by its reduction with each win.
        bool WinsPoints(string name, Common.Constants.ChanceConstant chance, DateTime now)
        {
            if (chance == null)
            {
                return false;
            }
            var percentage = chance.BasePercentageForWinningPoints;
            KeyValuePair<int, DateTime> last;
            if (_pointsChances.TryGetValue(name, out last))
            {
                var intervals = chance.PercentageRenewalIntervalSeconds > 0 ? (int)((now - last.Value).TotalSeconds / chance.PercentageRenewalIntervalSeconds) : 0;
                percentage = Math.Min(percentage, last.Key + intervals * chance.PercentageRenewal);
                now = intervals > 0 ? last.Value.AddSeconds(intervals * chance.PercentageRenewalIntervalSeconds) : last.Value;
            }
            var won = _pointsRandom.Next(100) < percentage;
            _pointsChances[name] = new KeyValuePair<int, DateTime>(won ? percentage - chance.PercentageReductionForWinningPoints : percentage, now);
            return won;
        }

        ReplayCommon GetReplay(Guid battleId)
        {
            ReplayCommon battle;
            if (!_battles.TryGetValue(battleId, out battle) || battle.Inputs == null)
            {
                throw new RefusedException(ErrorCode.InvalidParameters);
            }
            return battle;
        }
    }
}
