/*
 * Base behaviour for targeting defences: each update adds time to a counter, and once it reaches
 * Delay the building re-evaluates its target and zeroes the counter. A current target is kept
 * while it lies between MinRange and Range; otherwise the shot is stopped and the nearest visible
 * unit is looked for. Delay is then set by the outcome: the base delay once a target is found,
 * otherwise a randomized delay that grows with the distance of the nearest visible unit.
 * StopShooting pauses the counter until ContinueShooting.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class DefenceBuilding : CombatBuilding
    {
        /// <summary>
        /// Time since the last target check; compared with Delay and zeroed after each check.
        /// </summary>
        private FInt _timeSinceCheckTargets;
        private bool _shooting;

        /// <summary>
        /// Interval between target checks; subclasses read and reassign it.
        /// </summary>
        protected FInt Delay;

        private readonly IRandomGenerator _random;

        public DefenceBuilding(IBuildingView view, BuildingModel buildingModel, Health health,
            ArmyActionsManager armyActionsManager, BuildingShoot buildingShoot, Shield shield, IRandomGenerator random) :
            base(view, buildingModel, health, armyActionsManager, shield, buildingShoot)
        {
            _shooting = true;
            _random = random;
            // Randomized from the start, which can offset the first checks of different buildings
            // from one another.
            Delay = RandomizeDelay(CombatSettings.CheckUnitTargetsDelay);
        }

        public override void Initialize(InitialBoostCalculator initialBoostCalculator)
        {
            base.Initialize(initialBoostCalculator);

            // Boosts are computed from the model's base damage and added to it; the sum goes to
            // the shooter, not back into the model.
            int defenceDamageBoosts = initialBoostCalculator.CalculateAllDefenceDamageBoosts(BuildingModel.Damage);
            int newDamage = BuildingModel.Damage + defenceDamageBoosts;

            if (Shoot != null)
            {
                Shoot.Damage = newDamage;
                Shoot.FireRate = BuildingModel.FireRate;
            }
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (!_shooting)
            {
                // While stopped the check counter does not advance, but the base update above
                // still runs.
                return;
            }

            _timeSinceCheckTargets += deltaTime;

            if (_timeSinceCheckTargets >= Delay)
            {
                CheckAndStartShootingTarget();
                _timeSinceCheckTargets = new FInt(0);
            }
        }

        public void StopShooting()
        {
            _shooting = false;
            if (Shoot != null)
            {
                Shoot.StopCompletely();
            }
        }

        public void ContinueShooting()
        {
            _shooting = true;
        }

        public virtual void CheckAndStartShootingTarget()
        {
            if (DefenceDeactivation != null)
            {
                return;
            }

            var position = Shoot.TargetCenterPosition;
            // A target that is gone or has left MinRange..Range forces a new search.
            if (!Shoot.HasTarget || !TargetInRange(position))
            {
                Shoot.StopShoot();

                var units = ArmyActionsManager.GetAllUnits();

                FInt distanceAhead = FInt.Create(100000000000); //whatever random big number
                Unit unitAhead = null;
                foreach (var unit in units)
                {
                    // Tracks the nearest visible unit overall, but only picks it when it is inside
                    // MinRange..Range.
                    FInt distance = FVector.Distance(unit.UnitData.Position, BuildingModel.CenterPosition);
                    if (distance < distanceAhead && unit.IsVisible)
                    {
                        if (distance <= BuildingModel.Range && distance >= BuildingModel.MinRange)
                        {
                            unitAhead = unit;
                        }

                        distanceAhead = distance;
                    }
                }

                //if we found unit close by
                if (unitAhead != null)
                {
                    Shoot.SetTarget(new ShootTarget(unitAhead.UnitData, unitAhead.Health));
                    Shoot.StartShoot();

                    Delay = CombatSettings.CheckUnitTargetsDelay;
                }
                else
                {
                    // No candidate: distanceAhead holds the nearest visible unit, or the huge
                    // start value if none is visible, so a nearest unit at 7 picks the mid delay
                    // and no visible unit picks the large one.
                    if (distanceAhead.IntValue >= 10)
                    {
                        Delay = RandomizeDelay(CombatSettings.CheckUnitTargetsDelayLargeDistanceAway);
                    }
                    else if (distanceAhead.IntValue >= 5)
                    {
                        Delay = RandomizeDelay(CombatSettings.CheckUnitTargetsDelayMidDistanceAway);
                    }
                    else
                    {
                        Delay = RandomizeDelay(CombatSettings.CheckUnitTargetsDelay);
                    }
                }
            }
        }

        protected FInt RandomizeDelay(FInt delay)
        {
            // The offset is direction times a random double scaled by 0.2, e.g. direction -1 and
            // 0.5 give the delay minus 0.1.
            int direction = _random.GetNext(-1, 1);
            double value = _random.GetNextDouble()*0.2f;
            FInt sec = delay + new FInt(direction*value);
            return sec;
        }

        protected bool TargetInRange(FVector position)
        {
            // Both bounds are inclusive.
            if (FVector.Distance(BuildingModel.CenterPosition, position) <= BuildingModel.Range &&
                FVector.Distance(BuildingModel.CenterPosition, position) >= BuildingModel.MinRange)
            {
                return true;
            }

            return false;
        }
    }
}
