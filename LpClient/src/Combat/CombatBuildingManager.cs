/*
 * Tracks the defending buildings in a battle and answers the targeting, damage and shield queries
 * that units and effects make against them. AddBuildings must run first: it creates each building,
 * sorts it into live buildings, shield sources or the mine manager, and stores the boost
 * calculator that shield activation later reads. After that, health snapshots and server states
 * move buildings between the live and destroyed dictionaries. A destroy removes a building from
 * targeting, drops its shield and tells the grid; a revive reverses each of those steps. Listeners
 * learn of these changes through the events below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using Common.Logic;

namespace Combat
{
    public class CombatBuildingManager
    {

        public delegate void BuildingManagerEvent(BuildingType type, CombatBuilding building);
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event BuildingManagerEvent OnBuildingDestroyed = (a, b) => { };
        /// <summary>
        /// Raised instead of OnBuildingDestroyed when a building starts the battle already
        /// destroyed, taken from the initial health states.
        /// </summary>
        public event BuildingManagerEvent OnBuildingInitiallyDestroyed = (a, b) => { };

        public event BuildingManagerEvent OnBuildingInitiallyAdded = (a, b) => { };

        public delegate void BuildingDamageEvent(Guid buildingId, FInt damage);
        public event BuildingDamageEvent OnBuildingDamaged = (a, b) => { };

        public event BuildingManagerEvent OnBuildingRevived = (a, b) => { };

        private readonly IAttackBuildingManagerView _view;
        private readonly BuildingFactory _buildingFactory;
        private readonly GridManager _gridManager;
        private readonly MineManager _mineManager;
        private readonly OutpostManager _outpostManager;
        private InitialBoostCalculator _initialBoostCalculator;
        /// <summary>
        /// Maps each live, shield-giving building to its shield radius. An entry is removed when
        /// that building is destroyed and added again when it is revived.
        /// </summary>
        private readonly Dictionary<CombatBuilding, FInt> _shields = new Dictionary<CombatBuilding, FInt>();
        /// <summary>
        /// Live buildings that can be targeted, keyed by their data record. Mines and decorations
        /// are never stored here.
        /// </summary>
        private readonly Dictionary<BuildingCommon, CombatBuilding> _buildings = new Dictionary<BuildingCommon, CombatBuilding>();
        /// <summary>
        /// Destroyed buildings are kept with their combat objects so that a revive can return the
        /// same instance to the live dictionary.
        /// </summary>
        private readonly Dictionary<BuildingCommon, CombatBuilding> _destroyedBuildings = new Dictionary<BuildingCommon, CombatBuilding>();

        public CombatBuildingManager(IAttackBuildingManagerView view, BuildingFactory buildingFactory,
            GridManager gridManager, MineManager mineManager, OutpostManager outpostManager)
        {
            _view = view;
            _buildingFactory = buildingFactory;
            _gridManager = gridManager;
            _mineManager = mineManager;
            _outpostManager = outpostManager;
        }

        public void HandleUnitRemoved(UnitCommon unitCommon)
        {
            foreach (var b in _buildings)
                b.Value.HandleUnitRemoved(unitCommon.Id);
        }

        public void OnUpdate(FInt deltaTime)
        {
            // Mines are not in the live dictionary, so the mine manager is updated separately
            // after the buildings.
            foreach (var b in _buildings)
                b.Value.OnUpdate(deltaTime);

            _mineManager.OnUpdate(deltaTime);
        }

        #region Add Building

        public void AddBuildings(BuildingCommon[] buildingCommons, InitialBoostCalculator initialBoostCalculator)
        {
            // Drops buildings at level 0 that are still upgrading, meaning they have never been
            // completed.
            buildingCommons = GetBuiltBuildings(buildingCommons);

            // Stored for UpdateProtectedBuilding. Revives that happen before this call would use a
            // null calculator.
            _initialBoostCalculator = initialBoostCalculator;

            foreach (var b in buildingCommons)
            {
                var combatBuilding = InitializeBuilding(b, initialBoostCalculator);
                // Raised for each building as soon as it is created. Outposts and shield
                // protection are not set up yet at that point.
                OnBuildingInitiallyAdded((BuildingType)b.Type, combatBuilding);
            }

            _outpostManager.AddBuildings(_buildings.Values.ToArray());

            // Runs only after every building has been added, so each shield source in _shields is
            // known before protection is worked out.
            UpdateAllProtectedBuildings();
        }

        private BuildingCommon[] GetBuiltBuildings(BuildingCommon[] buildingCommons)
        {
            buildingCommons = buildingCommons.Where(b => !(b.Level == 0 && b.IsUpgrading)).ToArray();
            return buildingCommons;
        }

        private CombatBuilding InitializeBuilding(BuildingCommon buildingCommon, InitialBoostCalculator initialBoostCalculator)
        {
            var buildingView = _view.CreateBuilding(buildingCommon);
            var combatBuilding = _buildingFactory.Create(buildingView, buildingCommon);
            // Destruction reported by the building itself goes through DestroyBuilding, which
            // raises the normal destroyed event.
            combatBuilding.OnBuildingDestroyed += DestroyBuilding;
            combatBuilding.OnHealthModified += HandleTargetCurrentHealthChanged;
            combatBuilding.Initialize(initialBoostCalculator);
            AddToBuildings(buildingCommon, combatBuilding);
            return combatBuilding;
        }

        private void AddToBuildings(BuildingCommon buildingCommon, CombatBuilding building)
        {
            // Mines are handed to the mine manager only. They never enter _buildings, so
            // targeting, area damage and shields never reach them.
            if (building is Mine)
            {
                _mineManager.Add(building as Mine);
            }
            else
            {
                // A C2 that is upgrading gives no shield. The shield check comes before the
                // decoration check, so the two rules do not depend on each other.
                if (buildingCommon.Type == (int)BuildingType.C2 && !buildingCommon.IsUpgrading)
                {
                    var constant = Conf.Instance.GetBuildingConstant((BuildingType)buildingCommon.Type);
                    _shields.Add(building, new FInt(constant.ShieldRadius));
                }

                if (buildingCommon.Type != (int)BuildingType.Decoration)
                {
                    _buildings.Add(buildingCommon, building);
                }
            }
        }

        #endregion

        #region Initialize Healthstates

        /// <summary>
        /// Turns damage totals into health states. For example, with MaxHealth[level] 1000 and
        /// Damage 400, the state is health 600 and not destroyed. With Damage 1200 it is health
        /// -200 and destroyed. Ids that match no live building are skipped. A null array still
        /// forwards an empty list, so the outpost manager is always initialised.
        /// </summary>
        public void InitializeHealthStates(EventBuildingDamageStateCommon[] healthStates)
        {
            var list = new List<BuildingHealthStateCommon>();

            if (healthStates != null)
            {
                foreach (var buildingHealthStateCommon in healthStates)
                {
                    // Linear search by Id. If nothing matches, FirstOrDefault returns a default
                    // pair whose Value is null.
                    var building = _buildings.FirstOrDefault(b => b.Value.BuildingModel.BuildingCommon.Id == buildingHealthStateCommon.Id).Value;

                    if (building != null)
                    {
                        var constant = Conf.Instance.GetBuildingConstant(building.BuildingModel.Type);
                        var level = building.BuildingModel.BuildingCommon.Level;
                        var state = new BuildingHealthStateCommon
                        {
                            Id = buildingHealthStateCommon.Id,
                            Health = constant.MaxHealth[level] - buildingHealthStateCommon.Damage,
                            IsDestroyed = constant.MaxHealth[level] <= buildingHealthStateCommon.Damage
                        };
                        list.Add(state);
                    }
                }
            }

            InitializeHealthStates(list.ToArray());
        }

        /// <summary>
        /// The array must not be null. Health is set without raising events, so these initial
        /// values send nothing to OnBuildingDamaged listeners.
        /// </summary>
        public void InitializeHealthStates(BuildingHealthStateCommon[] healthStates)
        {
            foreach (var buildingHealthStateCommon in healthStates)
            {
                var combatBuilding = _buildings.FirstOrDefault(b => b.Value.BuildingModel.BuildingCommon.Id == buildingHealthStateCommon.Id).Value;
                if (combatBuilding != null)
                {
                    combatBuilding.Health.SetCurrentHealthWithoutEvents(buildingHealthStateCommon.Health);
                    combatBuilding.BuildingHealthStateController.Initialize(buildingHealthStateCommon.IsDestroyed);

                    if (buildingHealthStateCommon.IsDestroyed)
                    {
                        combatBuilding.Shield.DeactivateShield();
                        // The loop walks the input array, not _buildings, so removing the building
                        // from _buildings here is allowed during the loop.
                        DestroyBuildingInitially(combatBuilding);
                    }
                }
            }

            // The outpost manager receives the full array, including entries that matched no live
            // building.
            _outpostManager.Initialize(healthStates);
        }

        #endregion

        #region Protecting Shields

        private void UpdateAllProtectedBuildings()
        {
            foreach (var b in _buildings)
                UpdateProtectedBuilding(b.Value);
        }

        /// <summary>
        /// A shield covers a building when the distance between their centres is less than the
        /// shield radius plus half the width of each building. With radius 5, building width 2 and
        /// shield width 4, the limit is 5 + 1 + 2 = 8. Every shield in range is activated, so one
        /// building can receive several. The shield's own building is not skipped.
        /// </summary>
        private void UpdateProtectedBuilding(CombatBuilding building)
        {
            var buildingPos = new FVector(building.BuildingModel.CenterPosition.x, building.BuildingModel.CenterPosition.y);
            var inRangeShields = _shields.Where(shield => FVector.Distance(buildingPos, shield.Key.BuildingModel.CenterPosition)
                < shield.Value + building.BuildingModel.Size.x / 2 + shield.Key.BuildingModel.Size.x / 2);
            foreach (var shield in inRangeShields)
            {
                var protectionHealth = shield.Key.BuildingModel.ShieldHealth;
                // The shield health of each protection is raised by the initial defence boost
                // before it is applied.
                var indefenceBoost = _initialBoostCalculator.CalculateBoonDefenceHealthBoost(protectionHealth);
                protectionHealth += indefenceBoost;
                building.Shield.Activate(shield.Key, protectionHealth);
            }
        }

        /// <summary>
        /// Only a C2 destruction removes protection. Every remaining live building drops the
        /// destroyed building as a protector.
        /// </summary>
        private void TryDeactivatingShield(CombatBuilding building, BuildingType type)
        {
            if (type != BuildingType.C2)
                return;

            foreach (var b in _buildings)
                b.Value.Shield.DeactivateProtectingBuilding(building);
        }

        #endregion

        public void CleanUp()
        {
            // Only live buildings are stopped. Destroyed ones are just cleared from their
            // dictionary.
            foreach (var building in _buildings)
            {
                var target = building.Value;
                target.Stop();
            }
            _destroyedBuildings.Clear();
            _buildings.Clear();
            _shields.Clear();
        }

        #region Cheats

        public void ForceKillMain()
        {
            var buildingCommons = _buildings.Keys.ToArray();
            // Only live buildings are passed in, so a main building that is already destroyed
            // cannot be found here.
            var mainBuilding = MainBuildingResolver.GetMainBuilding(buildingCommons);
            if (mainBuilding != null)
            {
                var main = _buildings[(BuildingCommon)mainBuilding];
                // Applies external damage equal to the current health, which brings health to
                // zero.
                main.Health.AddExternalDamage(main.Health.CurrentHealth);
            }
        }

        public void ForceKillMainWithLocalDamage()
        {
            var buildingCommons = _buildings.Keys.ToArray();
            var mainBuilding = MainBuildingResolver.GetMainBuilding(buildingCommons);
            if (mainBuilding != null)
            {
                var main = _buildings[(BuildingCommon)mainBuilding];
                // Applies the same lethal amount as ForceKillMain, but through the projectile
                // damage path.
                main.Health.TakeDamage(new ProjectileDamageData(false, main.Health.CurrentHealth));
            }
        }

        public void Add1000DamageToMain()
        {
            var buildingCommons = _buildings.Keys.ToArray();
            var mainBuilding = MainBuildingResolver.GetMainBuilding(buildingCommons);
            if (mainBuilding != null)
            {
                var main = _buildings[(BuildingCommon)mainBuilding];
                main.Health.TakeDamage(new ProjectileDamageData(false, 1000));
            }
        }

        /// <summary>
        /// Turns off defences for the given number of seconds on every live building within range,
        /// using the same range test as area damage.
        /// </summary>
        public void DoEmp(FVector position, FInt range, FInt durationSeconds)
        {

            var units = GetTargetsInRange(position, range);
            foreach (var ut in units)
            {
                ut.Building.SetDefenceDeactivation(durationSeconds);
            }
        }

        #endregion

        /// <summary>
        /// Overwrites the total damage of live buildings only. Ids that are unknown or destroyed
        /// are ignored.
        /// </summary>
        public void SetNewTotalDamages(EventBuildingDamageStateCommon[] attackStates)
        {
            foreach (var attackState in attackStates)
            {
                var building = _buildings.FirstOrDefault(b => b.Key.Id == attackState.Id);

                if (building.Value != null)
                {
                    var combatBuilding = building.Value;
                    combatBuilding.Health.SetDamage(attackState.Damage);
                }
            }
        }

        public void AddExternalDamage(Guid buildingId, int damage)
        {
            var building = _buildings.FirstOrDefault(b => b.Key.Id == buildingId);

            if (building.Value != null)
                building.Value.Health.AddExternalDamage(damage);
        }

        /// <summary>
        /// Unlike SetNewTotalDamages, this also reaches destroyed buildings, so a destroyed
        /// building can receive health before CheckDestroyed revives it.
        /// </summary>
        public void SetNewTotalHealths(BuildingHealthStateCommon[] healthStates)
        {
            CombatLog.Info("Setting new total healths");

            foreach (var healthState in healthStates)
            {
                var building = _buildings.FirstOrDefault(b => b.Key.Id == healthState.Id);

                // If nothing is found, the result is a default pair with a null Key, which
                // triggers the lookup in the destroyed dictionary.
                if (building.Key == null)
                {
                    building = _destroyedBuildings.FirstOrDefault(b => b.Key.Id == healthState.Id);
                }

                if (building.Value != null)
                {
                    var combatBuilding = building.Value;
                    combatBuilding.Health.SetHealth(healthState.Health);
                }
            }
        }

        /// <summary>
        /// Only revives buildings. States marked destroyed are ignored here, and destruction
        /// instead arrives through each building's own event.
        /// </summary>
        public void CheckDestroyed(BuildingHealthStateCommon[] attackStates)
        {
            foreach (var attackState in attackStates)
            {
                if (!attackState.IsDestroyed)
                {
                    var building = _destroyedBuildings.FirstOrDefault(b => b.Key.Id == attackState.Id);

                    if (building.Key != null)
                    {
                        ReviveBuilding(building.Key, attackState);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses DestroyBuildingInternal. The building leaves the destroyed dictionary,
        /// re-enters the live dictionary and _shields through AddToBuildings, gets its own
        /// protection recomputed, and then its listeners and the grid are told. The ContainsKey
        /// guard stops a second revive from adding a duplicate key.
        /// </summary>
        private void ReviveBuilding(BuildingCommon buildingCommon, BuildingHealthStateCommon attackState)
        {
            if (!_buildings.ContainsKey(buildingCommon))
            {
                var building = _destroyedBuildings[buildingCommon];
                _destroyedBuildings.Remove(buildingCommon);
                AddToBuildings(buildingCommon, building);
                UpdateProtectedBuilding(building);
                // CheckDestroyed calls this only for states not marked destroyed, so IsDestroyed
                // is false here.
                building.BuildingHealthStateController.Initialize(attackState.IsDestroyed);
                OnBuildingRevived((BuildingType)buildingCommon.Type, building);
                _gridManager.HandleBuildingRevived(building.BuildingModel);
            }
        }

        /// <summary>
        /// Revives at most one building, the first one the dictionary enumerates. It is restored to
        /// full health, and the remaining steps follow ReviveBuilding.
        /// </summary>
        public void ForceReviveBuilding()
        {
            foreach (var building in _destroyedBuildings)
            {
                var bc = building.Key;
                var combatBuilding = building.Value;
                CombatLog.Warning("Force reviving building!");
                combatBuilding.Health.SetHealth(combatBuilding.BuildingModel.MaxHealth);
                _destroyedBuildings.Remove(bc);
                AddToBuildings(bc, combatBuilding);
                UpdateProtectedBuilding(combatBuilding);
                combatBuilding.BuildingHealthStateController.Initialize(false);
                OnBuildingRevived((BuildingType)bc.Type, combatBuilding);
                _gridManager.HandleBuildingRevived(combatBuilding.BuildingModel);
                // The entry was removed from the dictionary being enumerated, so continuing the
                // loop would throw. The break ends the loop right after that single revive.
                break;
            }
        }

        public UnitShootTarget GetClosestTarget(FVector position, CombatBuilding[] exclusionList = null)
        {
            return FindClosestBuildingPositionToAttack(position, exclusionList);
        }

        /// <summary>
        /// Ranks buildings by distance to their edge: the distance to the building's stored
        /// position minus half of its inner width. For example, from the origin, A at (10,0) with
        /// inner width 4 scores 8 and B at (9,0) with inner width 0 scores 9, so A wins. The first
        /// attackable building seeds the search, and ties keep the earlier building. The result is
        /// null if no building is attackable or every one is excluded.
        /// </summary>
        private UnitShootTarget FindClosestBuildingPositionToAttack(FVector position, CombatBuilding[] exclusionList)
        {
            FVector? closestTarget = null;
            CombatBuilding closestBuilding = null;
            FInt closestDistance = FInt.Create(0d);

            foreach (var building in _buildings)
            {
                if (!building.Value.IsAttackable) continue;

                if (exclusionList != null)
                {
                    if (exclusionList.Any(e => e.BuildingModel.BuildingCommon.Id == building.Key.Id))
                    {
                        continue;
                    }
                }

                if (!closestTarget.HasValue)
                {
                    closestTarget = new FVector(building.Key.PositionX, building.Key.PositionY);
                    closestBuilding = building.Value;
                    // Seeding with the first candidate makes the comparison below false for this
                    // same building. The later, strictly closer buildings are the ones that
                    // replace it.
                    closestDistance = building.Value.BuildingModel.InnerSize.x / 2;
                }
                FInt bDist = building.Value.BuildingModel.InnerSize.x / 2;

                if (FVector.Distance(position, new FVector(building.Key.PositionX, building.Key.PositionY)) - bDist <
                    FVector.Distance(position, closestTarget.Value) - closestDistance)
                {
                    closestTarget = new FVector(building.Key.PositionX, building.Key.PositionY);
                    closestBuilding = building.Value;
                    closestDistance = bDist;
                }
            }

            if (closestTarget != null && closestBuilding != null)
            {
                return new UnitShootTarget(closestBuilding, closestBuilding.Health, closestBuilding.BuildingModel);
            }

            return null;
        }

        /// <summary>
        /// Returns the first match in dictionary order, not the nearest one. The range is widened
        /// by the building's inner size and the test includes the boundary.
        /// </summary>
        public UnitShootTarget GetFirstBuildingInRange(FVector position, FInt range, CombatBuilding[] exclusionList)
        {
            foreach (var building in _buildings)
            {
                if (!building.Value.IsAttackable) continue;

                if (exclusionList != null)
                {
                    var isExcluded = false;
                    foreach (var combatBuilding in exclusionList)
                    {
                        if (combatBuilding.BuildingModel.BuildingCommon.Id == building.Key.Id)
                        {
                            isExcluded = true;
                            break;
                        }
                    }
                    if (isExcluded)
                    {
                        continue;
                    }
                }

                var rangeWithRadius = AttackBuildingLogic.GetRangeWithBuildingRadius(range, building.Value.BuildingModel.InnerSize);
                if (FVector.Distance(position, building.Value.BuildingModel.CenterPosition) <= rangeWithRadius)
                {
                    return new UnitShootTarget(building.Value, building.Value.Health, building.Value.BuildingModel);
                }
            }

            return null;
        }

        /// <summary>
        /// Hit test: returns the first live building whose inner circle strictly contains the
        /// position. IsAttackable is not checked here.
        /// </summary>
        public UnitShootTarget GetBuildingFromVisualGridPosition(FVector position)
        {
            foreach (var building in _buildings)
            {
                var buildingModel = building.Value.BuildingModel;
                FInt radius = buildingModel.InnerSize.x / 2;
                if (FVector.Distance(buildingModel.CenterPosition, position) < radius)
                {
                    return new UnitShootTarget(building.Value, building.Value.Health, building.Value.BuildingModel);
                }
            }
            return null;
        }

        public void DestroyBuildingInitially(CombatBuilding building)
        {
            var type = building.BuildingModel.Type;
            // Shared removal step. Only the event raised after it differs from DestroyBuilding.
            var success = DestroyBuildingInternal(building);
            if (success)
            {
                OnBuildingInitiallyDestroyed(type, building);
            }
        }

        public void DestroyBuilding(CombatBuilding building)
        {
            var type = building.BuildingModel.Type;
            var success = DestroyBuildingInternal(building);
            if (success)
            {
                OnBuildingDestroyed(type, building);
            }
        }

        /// <summary>
        /// Returns false when the building is already in the destroyed dictionary. This makes a
        /// repeated destroy a no-op, so each destroyed event is raised at most once per
        /// destruction.
        /// </summary>
        private bool DestroyBuildingInternal(CombatBuilding building)
        {
            var type = building.BuildingModel.Type;
            CombatLog.Debug("Destroying building " + type);

            var buildingCommon = building.BuildingModel.BuildingCommon;

            if (!_destroyedBuildings.ContainsKey(buildingCommon))
            {
                _destroyedBuildings.Add(buildingCommon, building);
                _buildings.Remove(buildingCommon);

                if (_shields.ContainsKey(building))
                {
                    _shields.Remove(building);
                    // Shield protection is withdrawn only for buildings that were registered as
                    // shield sources.
                    TryDeactivatingShield(building, type);
                }

                _gridManager.HandleBuildingDestroyed(building.BuildingModel);
                return true;
            }

            return false;
        }

        public void HandleTargetCurrentHealthChanged(FInt damage, Health health)
        {
            // Reports the health owner's id, which is the building's Guid, together with the
            // damage amount.
            OnBuildingDamaged(health.OwnerId, damage);
        }

        public void DoAreaDamage(FVector position, FInt range, ProjectileDamageData projectileDamage)
        {
            // Targets are collected into an array first. Damage that destroys a building removes
            // it from _buildings, and that would break a loop that walked the dictionary directly.
            var units = GetTargetsInRange(position, range);
            foreach (var ut in units)
            {
                ut.Health.TakeDamage(projectileDamage);
            }
        }

        /// <summary>
        /// Includes every live building within range, whether or not it is attackable, and adds
        /// each building model only once.
        /// </summary>
        private UnitShootTarget[] GetTargetsInRange(FVector position, FInt range)
        {
            var resultList = new List<UnitShootTarget>();

            foreach (var c in _buildings)
            {
                var warship = c.Value;

                var warshipPos = warship.BuildingModel.CenterPosition;
                FInt rangeWithRadius = AttackBuildingLogic.GetRangeWithBuildingRadius(range, c.Value.BuildingModel.InnerSize);

                if (rangeWithRadius >= FVector.Distance(warshipPos, position))
                {
                    if (!resultList.Any(t => t.BuildingModel == c.Value.BuildingModel))
                    {
                        var t = new UnitShootTarget(c.Value, c.Value.Health, c.Value.BuildingModel);
                        resultList.Add(t);
                    }
                }
            }

            return resultList.ToArray();
        }

        public CombatBuilding[] GetBuildingsOfType(BuildingType type)
        {
            // Only live buildings are returned, so destroyed buildings and mines are never
            // included.
            return _buildings.Where(b => b.Key.Type == (int)type).Select(b => b.Value).ToArray();
        }

        public void StopCollectorEmphasisEffects()
        {
            // Copies the matching buildings into an array before the loop, so the loop does not
            // run directly over _buildings.
            var collectors = _buildings.Where(b => BuildingHelpers.IsCollector((BuildingType)b.Key.Type)).ToArray();

            foreach (var collector in collectors)
            {
                collector.Value.StopEmphasisEffect();
            }
        }

    }
}
