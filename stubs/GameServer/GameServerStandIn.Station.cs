// Part of the game-server stand-in: the own station's operations (create, instantly complete, upgrade
// and move a building, gather from a collector; train, complete and clear units, upgrade a unit type
// as far as the research lab allows and complete its upgrade, at once or when its time has run out) on the one player's buildings, units and resources, by the
// game's own rules in Common.Logic under the configuration the server hands out.
using System;
using System.Linq;
using Common.Constants;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        partial void RegisterStationOperations()
        {
            // The data file holds an empty unit list as none.
            _state.Units = _state.Units ?? new UnitCommon[0];
            _operations.Add(MessageSubCode.CreateBuilding, CreateBuilding);
            _operations.Add(MessageSubCode.InstantCompleteBuilding, InstantCompleteBuilding);
            _operations.Add(MessageSubCode.UpgradeBuilding, UpgradeBuilding);
            _operations.Add(MessageSubCode.MoveBuilding, MoveBuilding);
            _operations.Add(MessageSubCode.GatherResources, GatherResources);
            _operations.Add(MessageSubCode.BuildUnit, BuildUnit);
            _operations.Add(MessageSubCode.CancelBuildUnit, CancelBuildUnit);
            _operations.Add(MessageSubCode.InstantCompleteUnits, InstantCompleteUnits);
            _operations.Add(MessageSubCode.UpgradeUnitType, UpgradeUnitType);
            _operations.Add(MessageSubCode.InstantCompleteUnitUpgrade, InstantCompleteUnitUpgrade);
        }

        BuildingCommon Building(OperationRequest request, ParameterCode code)
        {
            var id = (Guid)request.Parameters[(byte)code];
            var building = _state.Buildings.FirstOrDefault(b => b.Id == id);
            if (building == null)
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            return building;
        }

        // Pays a cost from the player's resources, the missing part in gems at the game's rate;
        // refused when the resources and the offered gems don't cover it.
        void Pay(IResourceGroup cost, int gems)
        {
            var player = _state.Player;
            var missing = new ResourceGroupCommon
            {
                Credit = Math.Max(0, cost.Credit - player.Credit),
                Plastic = Math.Max(0, cost.Plastic - player.Plastic),
                Alloy = Math.Max(0, cost.Alloy - player.Alloy),
                Exo = Math.Max(0, cost.Exo - player.Exo),
            };
            var gemCost = new Common.Logic.GemConversion.GemConversionLogic().CompensateResources(missing);
            if (gemCost > gems || gems > player.Gems)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            player.Gems -= gems;
            player.Credit -= cost.Credit - missing.Credit;
            player.Plastic -= cost.Plastic - missing.Plastic;
            player.Alloy -= cost.Alloy - missing.Alloy;
            player.Exo -= cost.Exo - missing.Exo;
        }

        // A new building at level 0, under construction, where it overlaps none and stays on the planet.
        object CreateBuilding(OperationRequest request)
        {
            var building = new BuildingCommon
            {
                Id = (Guid)request.Parameters[(byte)ParameterCode.BuildingId],
                PlayerId = _state.Player.Id,
                Type = (byte)request.Parameters[(byte)ParameterCode.Type],
                PositionX = (float)request.Parameters[(byte)ParameterCode.PositionX],
                PositionY = (float)request.Parameters[(byte)ParameterCode.PositionY],
                Level = 0,
                IsUpgrading = true,
                UpdateTimeStamp = DateTime.UtcNow,
                LastGatheredTimeStamp = DateTime.UtcNow,
            };
            var others = _state.Buildings.Where(b => b.Type != (byte)BuildingType.Planet && b.Type != (byte)BuildingType.BuildingTownHall).ToArray();
            if (_state.Buildings.Any(b => b.Id == building.Id) || BuildingPlacementLogic.IsOverlap(building, others) || BuildingPlacementLogic.CheckIfBuildingOutOfBorders(building))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            Pay(Conf.Instance.GetBuildingConstant(building.Type).UpgradeCost[0], (int)request.Parameters[(byte)ParameterCode.Gems]);
            _state.Buildings = _state.Buildings.Concat(new[] { building }).ToArray();
            return building;
        }

        // Finishes a construction at the given time for the gems its remaining time costs.
        object InstantCompleteBuilding(OperationRequest request)
        {
            var building = Building(request, ParameterCode.BuildingId);
            var time = DateTimeToStringConverter.GetDateTime((string)request.Parameters[(byte)ParameterCode.TimeStamp]);
            if (!building.IsUpgrading)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            var gems = BuildingConstructionLogic.GetSpeedUpCost(building, time);
            if (gems > _state.Player.Gems)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            _state.Player.Gems -= gems;
            BuildingConstructionLogic.FinalizeConstruction(_state.Player, building, time);
            return building;
        }

        // Starts the next level's construction, paid by its upgrade cost; one construction at a time.
        object UpgradeBuilding(OperationRequest request)
        {
            var building = Building(request, ParameterCode.BuildingId);
            var constant = Conf.Instance.GetBuildingConstant(building.Type);
            var planet = _state.Buildings.First(b => b.Type == (byte)BuildingType.Planet);
            if (_state.Buildings.Any(b => b.IsUpgrading) || building.Level >= constant.UpgradeLevelLimit[Math.Min(planet.Level, constant.UpgradeLevelLimit.Length - 1)])
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            Pay(constant.UpgradeCost[building.Level], (int)request.Parameters[(byte)ParameterCode.Gems]);
            building.IsUpgrading = true;
            building.UpdateTimeStamp = DateTime.UtcNow;
            return building;
        }

        // Moves a building where it overlaps none; a collector keeps what it held.
        object MoveBuilding(OperationRequest request)
        {
            var building = Building(request, ParameterCode.BuildingId);
            var moved = new BuildingCommon
            {
                Type = building.Type,
                PositionX = (float)request.Parameters[(byte)ParameterCode.PositionX],
                PositionY = (float)request.Parameters[(byte)ParameterCode.PositionY],
            };
            var others = _state.Buildings.Where(b => b != building && b.Type != (byte)BuildingType.Planet && b.Type != (byte)BuildingType.BuildingTownHall).ToArray();
            if (BuildingPlacementLogic.IsOverlap(moved, others) || BuildingPlacementLogic.CheckIfBuildingOutOfBorders(moved))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            building.PositionX = moved.PositionX;
            building.PositionY = moved.PositionY;
            object held;
            if (request.Parameters.TryGetValue((byte)ParameterCode.ResourceAmount, out held))
            {
                CollectorCalculator.Move(building, DateTime.UtcNow, (int)held);
            }
            return building;
        }

        // Gathers what the collector holds, as much as the player's storage takes, at most the asked amount.
        object GatherResources(OperationRequest request)
        {
            var building = Building(request, ParameterCode.TargetBuildingId);
            var now = DateTime.UtcNow;
            var storage = CollectorCalculator.GetMaxPlayerStorage(_state.Buildings);
            float room;
            switch ((BuildingType)building.Type)
            {
                case BuildingType.CreditCollector: room = storage.Credit; break;
                case BuildingType.PlasticCollector: room = storage.Plastic; break;
                case BuildingType.AlloyCollector: room = storage.Alloy; break;
                case BuildingType.ExoCollector: room = storage.Exo; break;
                default: throw new RefusedException(ErrorCode.OperationDenied);
            }
            var amount = (int)Math.Min((int)request.Parameters[(byte)ParameterCode.ResourceAmount], CollectorCalculator.GetCollectableAmount(building, _state.Player, room, now));
            switch ((BuildingType)building.Type)
            {
                case BuildingType.CreditCollector: _state.Player.Credit += amount; break;
                case BuildingType.PlasticCollector: _state.Player.Plastic += amount; break;
                case BuildingType.AlloyCollector: _state.Player.Alloy += amount; break;
                case BuildingType.ExoCollector: _state.Player.Exo += amount; break;
            }
            CollectorCalculator.Collect(building, amount, now);
            // The bonus is what the client's collector info reads: the player's alliance's collector
            // boost station on his orbit, at its level's percentage in BoostConstant's
            // ResourceBoostConstant. The client only shows the bonus and adds it to no resources, so
            // the stand-in grants none and both sides hold the same resources.
            return new GatherResourcesResultCommon { BonusAmount = 0 };
        }

        // Starts training the units in their portal, each paid by its build cost (the missing part in gems).
        object BuildUnit(OperationRequest request)
        {
            var creations = (UnitCreationCommon[])request.Parameters[(byte)MessageParameterCode.UnitCreationCommons];
            foreach (var creation in creations)
            {
                var unit = creation.UnitCommon;
                if (!_state.Buildings.Any(b => b.Id == unit.DropshipId) || _state.Units.Any(u => u.Id == unit.Id))
                {
                    throw new RefusedException(ErrorCode.OperationDenied);
                }
                Pay(Conf.Instance.GetUnitConstant(unit.Type).BuildCost[unit.Level], creation.Gems);
                unit.PlayerId = _state.Player.Id;
                unit.IsBuilding = true;
                _state.Units = _state.Units.Concat(new[] { unit }).ToArray();
            }
            return true;
        }

        // Clears a portal's units, trained and in training, refunding their build costs.
        object CancelBuildUnit(OperationRequest request)
        {
            var portalId = (Guid)request.Parameters[(byte)MessageParameterCode.OtherEntityId];
            foreach (var unit in _state.Units.Where(u => u.DropshipId == portalId))
            {
                var refund = Conf.Instance.GetUnitConstant(unit.Type).BuildCost[unit.BuildTimeLevel];
                _state.Player.Credit += refund.Credit;
                _state.Player.Plastic += refund.Plastic;
                _state.Player.Alloy += refund.Alloy;
                _state.Player.Exo += refund.Exo;
            }
            _state.Units = _state.Units.Where(u => u.DropshipId != portalId).ToArray();
            return true;
        }

        // Completes the named units in training at the given time for the gems their remaining time costs.
        object InstantCompleteUnits(OperationRequest request)
        {
            var ids = (Guid[])request.Parameters[(byte)MessageParameterCode.EntityIds];
            var time = DateTimeToStringConverter.GetDateTime((string)request.Parameters[(byte)MessageParameterCode.Date]);
            var units = _state.Units.Where(u => ids.Contains(u.Id) && u.IsBuilding).ToArray();
            var gems = UnitTrainingCalculator.GetGemCostForSpeedUp(units, time);
            if (units.Length == 0 || gems > _state.Player.Gems)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            _state.Player.Gems -= gems;
            foreach (var unit in units)
            {
                unit.IsBuilding = false;
            }
            return true;
        }

        UnitUpgradeCommon UnitUpgrade(OperationRequest request)
        {
            var type = (byte)request.Parameters[(byte)MessageParameterCode.Type];
            var upgrade = _state.UnitUpgrades.FirstOrDefault(u => u.UnitType == type);
            if (upgrade == null)
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            return upgrade;
        }

        // Starts a unit type's upgrade to its next level, paid by its upgrade cost; one at a time, up to
        // the level that the research lab's level allows (no lab, level 0).
        object UpgradeUnitType(OperationRequest request)
        {
            FinishUnitUpgrades(DateTime.UtcNow);
            var upgrade = UnitUpgrade(request);
            var constant = Conf.Instance.GetUnitConstant(upgrade.UnitType);
            var lab = _state.Buildings.LastOrDefault(b => b.Type == (byte)BuildingType.ResearchLab);
            var allowed = constant.UpgradeLevelLimit[Math.Min(lab == null ? 0 : lab.Level, constant.UpgradeLevelLimit.Length - 1)];
            if (_state.UnitUpgrades.Any(u => u.IsUpgrading) || upgrade.Level >= constant.MaxLevel || upgrade.Level >= allowed)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            Pay(constant.UpgradeCost[upgrade.Level], (int)request.Parameters[(byte)MessageParameterCode.UnitXpCost]);
            upgrade.IsUpgrading = true;
            upgrade.StartTime = DateTime.UtcNow;
            return upgrade;
        }

        // Finishes a unit type's upgrade at the given time for the gems its remaining time costs.
        object InstantCompleteUnitUpgrade(OperationRequest request)
        {
            var upgrade = UnitUpgrade(request);
            var time = DateTimeToStringConverter.GetDateTime((string)request.Parameters[(byte)MessageParameterCode.Date]);
            var constant = Conf.Instance.GetUnitConstant(upgrade.UnitType);
            var secondsLeft = (int)(upgrade.StartTime.AddSeconds(constant.UpgradeTime[upgrade.Level]) - time).TotalSeconds;
            var gems = new Common.Logic.GemConversion.GemConversionLogic().TimeSecondsToGem(secondsLeft);
            if (!upgrade.IsUpgrading || gems > _state.Player.Gems)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            _state.Player.Gems -= gems;
            FinishUnitUpgrades(time, upgrade);
            return upgrade;
        }

        // Finishes the named unit type's upgrade and those whose time has run out by the given time (their
        // start plus their level's upgrade time: the client's research lab timer finishes them and sends no
        // request), as the client's FinishUpgrading does: the next level, its XP reward and an upgraded stat.
        void FinishUnitUpgrades(DateTime time, UnitUpgradeCommon named = null)
        {
            foreach (var upgrade in _state.UnitUpgrades.Where(u => u == named || u.IsUpgrading && u.StartTime.AddSeconds(Conf.Instance.GetUnitConstant(u.UnitType).UpgradeTime[u.Level]) <= time).ToArray())
            {
                upgrade.IsUpgrading = false;
                upgrade.Level++;
                _state.Player.TotalXP += Conf.Instance.GetUnitConstant(upgrade.UnitType).UpgradeXPReward[upgrade.Level];
                AdvanceAchievement(AchievementType.UpgradedStats, 1);
            }
        }
    }
}
