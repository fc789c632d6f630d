/*
 * Applies area effects and range queries to the army held in a shared ArmyData. Area damage and
 * power boosts go to each deployed squad directly. Heals, damage boosts and range queries first
 * flatten all squads into one unit array through GetAllUnits. Every query refills the same
 * reusable _units buffer and returns a copy of it, so a caller's array stays intact after the next
 * query. DestroyTarget drops a building's target from the shared list and then notifies every
 * squad.
 */
using System.Collections.Generic;
using System.Linq;
using Combat.Army;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ArmyActionsManager
    {
        private readonly ArmyData _armyData;

        /// <summary>
        /// Scratch buffer reused by every query; each one clears it before filling, so its contents
        /// are valid only until the next call.
        /// </summary>
        private readonly List<Unit> _units = new List<Unit>(256);

        public ArmyActionsManager(ArmyData armyData)
        {
            _armyData = armyData;
        }

        public void DoAreaDamage(FVector position, FInt explosionRadius, int damage)
        {
            foreach (var deployed in _armyData.Deployed)
            {
                deployed.DoAreaDamage(position, explosionRadius, damage);
            }
        }

        public void DoAreaHeal(FVector position, FInt radius, int damage)
        {
            var allUnits = GetAllUnits();

            foreach (var allUnit in allUnits)
            {
                var unitPosition = allUnit.UnitData.Position;
                if (FVector.Distance(unitPosition, position) <= radius)
                {
                    allUnit.Health.Heal(-damage);
                }
            }
        }

        public void DoTemporaryDamageboost(FVector position, FInt radius, FInt duration, int damageIncrease)
        {
            var allUnits = GetAllUnits();

            foreach (var allUnit in allUnits)
            {
                var unitPosition = allUnit.UnitData.Position;
                if (FVector.Distance(unitPosition, position) <= radius)
                {
                    allUnit.UnitShoot.StartExplosiveRounds(duration, damageIncrease);
                }
            }
        }

        public void DestroyTarget(CombatBuilding building)
        {
            // FirstOrDefault yields null when the building has no target, and RemoveTarget then
            // removes nothing unless the list holds a null entry.
            var target = _armyData.Targets.FirstOrDefault(t => t.Building == building);
            
            RemoveTarget(target);

            // Every squad gets the DestroyTarget call whether or not a matching target was found
            // above.
            var troops = _armyData.Deployed.Select(s => s.SquadControl);
            foreach (var unitControl in troops)
            {
                unitControl.DestroyTarget(building);
            }
        }

        private void RemoveTarget(UnitShootTarget target)
        {
            if (_armyData.Targets.Contains(target))
            {
                _armyData.Targets.Remove(target);
            }
        }

        public void ApplyPowerBoost(FInt boostPercentage)
        {
            var deployed = _armyData.Deployed;
            foreach (var squadManager in deployed)
            {
                squadManager.ApplyPowerBoost(boostPercentage);
            }
        }

        public Unit[] GetUnitsInRange(FVector position, FInt radius)
        {
            var allUnits = GetAllUnits();
            // The loop reads the array copy GetAllUnits returned, so _units can be cleared and
            // refilled here; the clear must come after that call, because GetAllUnits refills the
            // buffer itself.
            _units.Clear();

            foreach (var allUnit in allUnits)
            {
                // Only visible units within the radius, inclusive, are kept.
                if (FVector.Distance(allUnit.UnitData.Position, position) <= radius && allUnit.IsVisible)
                {
                    _units.Add(allUnit);
                }
            }

            return _units.ToArray();
        }

        public Unit[] GetBetweenDistances(FVector position, FInt minDistance, FInt maxDistance)
        {
            var allUnits = GetAllUnits();
            _units.Clear();

            foreach (var allUnit in allUnits)
            {
                // Both bounds are inclusive and visibility is not checked; e.g. min 2, max 5 keeps
                // units at distance 2, 3.5 or 5.
                if (FVector.Distance(allUnit.UnitData.Position, position) <= maxDistance &&
                    FVector.Distance(allUnit.UnitData.Position, position) >= minDistance)
                {
                    _units.Add(allUnit);
                }
            }

            return _units.ToArray();
        }

        public Unit[] GetAllUnits(Unit[] exclusionList = null)
        {
            var deployed = _armyData.Deployed;
            _units.Clear();

            foreach (var squadManager in deployed)
            {
                _units.AddRange(squadManager.GetAllUnits());
            }

            if (exclusionList != null)
            {
                // Walks backwards so RemoveAt shifts only entries already checked; e.g. [A, B, C]
                // excluding B keeps C, removes B at index 1, then keeps A, giving [A, C].
                for (int i = _units.Count - 1; i >= 0; i--)
                {
                    var currentUnit = _units[i];
                    foreach (var exclusion in exclusionList)
                    {
                        // Matches with ==, and break stops after the first match so a unit is
                        // removed at most once.
                        if (exclusion == currentUnit)
                        {
                            _units.RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            return _units.ToArray();
        }

        public void HandleRevived(CombatBuilding building)
        {
            var buildingModel = building.BuildingModel;
            Unit[] units = GetUnitsInRange(buildingModel.CenterPosition, buildingModel.Size.x);
            foreach (var unit in units)
            {
                // Each unit inside the building's Size.x radius gets the angle from the building's
                // center to its own position, and the push also receives the building id, center,
                // Size.x and a fixed 2.0.
                FInt angle = FVector.Angle(buildingModel.CenterPosition, unit.UnitData.Position);
                unit.StartBuildingRevivePush(buildingModel.BuildingCommon.Id, buildingModel.CenterPosition, angle,
                    buildingModel.Size.x, new FInt(2.0));
            }
        }
    }
}
