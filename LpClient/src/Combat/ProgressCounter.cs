/*
 * Tracks battle progress by listening to events from the building manager, army spawner and army
 * control, keeping counters and a list of dead units. Subscription happens in the constructor, so
 * counts start from whatever events fire afterwards. Building destruction is reported onward as
 * initial and destroyed counts, and main-building destruction and unit deaths are re-raised. The
 * dead-unit getters expose the collected list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ProgressCounter
    {
        /// <summary>
        /// Initialised with empty handlers so the events can be raised without null checks.
        /// </summary>
        public event Action<int, int> OnBuildingDestroyed = (a, b) => { };
        public event Action OnMainDestroyed = () => { };
        public event Action<UnitCommon> OnUnitDead = (a) => { };

        private readonly ArmyControl _armyControl;
        private readonly ArmySpawner _armySpawner;
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly List<UnitCommon> _initialUnits = new List<UnitCommon>();
        private readonly List<UnitCommon> _deadUnits = new List<UnitCommon>();

        public ProgressCounter(ArmyControl armyControl, ArmySpawner armySpawner, CombatBuildingManager combatBuildingManager)
        {
            _armyControl = armyControl;
            _armySpawner = armySpawner;
            _combatBuildingManager = combatBuildingManager;
            SubscribeToEvents(true);
        }

        public int InitialBuildingsCount { get; private set; }
        public int DestroyedBuildingsCount { get; private set; }
        public int InitialAlloyCollectorCount { get; private set; }
        public int DestroyedAlloyCollectorCount { get; private set; }
        public int TotalCommandCount { get; private set; }
        public int BuildingTappedCount { get; private set; }
        public int TotalDamageDone { get; private set; }
        public int MainLevel { get; private set; }

        /// <summary>
        /// Passing false detaches exactly the handlers attached by true; both branches must list
        /// the same pairs, or a handler would stay attached.
        /// </summary>
        private void SubscribeToEvents(bool doSubscribe)
        {
            if (doSubscribe)
            {
                _combatBuildingManager.OnBuildingDestroyed += HandleBuildingDestroyed;
                // Buildings destroyed from the outset go through the same handler, so they count
                // toward DestroyedBuildingsCount and can also raise OnMainDestroyed.
                _combatBuildingManager.OnBuildingInitiallyDestroyed += HandleBuildingDestroyed;
                _combatBuildingManager.OnBuildingInitiallyAdded += HandleBuildingInitiallyAdded;
                _combatBuildingManager.OnBuildingDamaged += HandleBuildingDamaged;
                _armySpawner.OnUnitCreated += HandleUnitCreated;
                _armySpawner.OnUnitDead += HandleUnitDead;
                _armyControl.OnWaypointSet += HandleOnWaypointSet;
                _armyControl.OnTargetSet += HandleOnTargetSet;
                _armyControl.OnBuildingTapped += HandleBuildingTapped;
            }
            else
            {
                _combatBuildingManager.OnBuildingDestroyed -= HandleBuildingDestroyed;
                _combatBuildingManager.OnBuildingInitiallyDestroyed -= HandleBuildingDestroyed;
                _combatBuildingManager.OnBuildingInitiallyAdded -= HandleBuildingInitiallyAdded;
                _combatBuildingManager.OnBuildingDamaged -= HandleBuildingDamaged;
                _armySpawner.OnUnitCreated -= HandleUnitCreated;
                _armySpawner.OnUnitDead -= HandleUnitDead;
                _armyControl.OnWaypointSet -= HandleOnWaypointSet;
                _armyControl.OnTargetSet -= HandleOnTargetSet;
                _armyControl.OnBuildingTapped -= HandleBuildingTapped;
            }
        }

        /// <summary>
        /// Each damage event is converted with ToInt before adding, so the conversion applies per
        /// hit rather than to the running total.
        /// </summary>
        private void HandleBuildingDamaged(Guid buildingid, FInt damage)
        {
            TotalDamageDone += damage.ToInt();
        }

        private void HandleOnTargetSet(UnitShootTarget unitShootTarget)
        {
            TotalCommandCount++;
        }

        /// <summary>
        /// Each getter builds a new array from the list in order of death; a unit reported dead
        /// twice appears twice.
        /// </summary>
        public Guid[] GetDeadUnitIds()
        {
            return _deadUnits.Select(unitCommon => unitCommon.Id).ToArray();
        }

        public UnitCommon[] GetDeadUnits()
        {
            return _deadUnits.ToArray();
        }

        public UnitType[] GetDeadUnitTypes()
        {
            return _deadUnits.Select(unitCommon => (UnitType)unitCommon.Type).ToArray();
        }

        /// <summary>
        /// Counts every waypoint command, whether or not success is set, together with target
        /// commands in TotalCommandCount.
        /// </summary>
        private void HandleOnWaypointSet(bool success, FVector position, Guid waypointId)
        {
            TotalCommandCount++;
        }

        private void HandleUnitDead(UnitCommon unit)
        {
            _deadUnits.Add(unit);
            OnUnitDead(unit);
        }

        private void HandleUnitCreated(UnitCommon unit)
        {
            _initialUnits.Add(unit);
        }

        private void HandleBuildingTapped()
        {
            BuildingTappedCount++;
        }

        /// <summary>
        /// Main destruction is signalled before the counter is incremented. OnBuildingDestroyed
        /// then reports (initial, destroyed), for example (12, 3) after the third loss.
        /// </summary>
        private void HandleBuildingDestroyed(BuildingType buildingType, CombatBuilding building)
        {
            if (buildingType == BuildingType.AlloyCollector)
                DestroyedAlloyCollectorCount++;
            if (MainBuildingResolver.SolveIfMain(buildingType))
                OnMainDestroyed();
            DestroyedBuildingsCount++;
            OnBuildingDestroyed(InitialBuildingsCount, DestroyedBuildingsCount);
        }

        /// <summary>
        /// If several main buildings are added, MainLevel keeps the level of the last one.
        /// </summary>
        private void HandleBuildingInitiallyAdded(BuildingType type, CombatBuilding building)
        {
            if (type == BuildingType.AlloyCollector)
                InitialAlloyCollectorCount++;
            if (MainBuildingResolver.SolveIfMain(type))
                MainLevel = building.BuildingModel.BuildingCommon.Level;
            InitialBuildingsCount++;
        }
    }
}
