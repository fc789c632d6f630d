/*
 * Holds a squad's units and coordinates them during combat. Units are added with InitializeUnit,
 * which tracks the slowest speed, and Initialize then applies that speed to all of them;
 * DeploySquad creates the SquadDeploy that OnUpdate advances each frame. Unit deaths and retreats
 * remove units from the squad data, recompute the common speed and report to SquadControl and the
 * army spawner. Retreat must follow DeploySquad; it records every current unit and raises
 * OnRetreated once each has died or finished retreating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.TypeEnums;
using Common.Constants;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class SquadManager
    {
        private bool                    _isRetreating;
        
        /// <summary>
        /// Slowest speed among the squad's units; null when there are none.
        /// </summary>
        private FInt? _commonSpeed;
        private readonly SquadData               _squadData;
        private SquadDeploy                      _squadDeploy;
        private readonly ISquadView             _view;
        private readonly IArmySpawner _armySpawner;
        private readonly InitialBoostCalculator _initialBoostCalc;

        public  event    SquadEvent   OnRetreated = () => {};
        public delegate  void SquadEvent();

        /// <summary>
        /// Units still expected to finish retreating; filled by Retreat and emptied by
        /// HandleUnitRetreated.
        /// </summary>
        private readonly List<Unit> _notRetreatedUnits = new List<Unit>();

        /// <summary>
        /// Reused buffer for GetAllUnits, cleared on each call; callers receive a separate array
        /// built by ToArray.
        /// </summary>
        private readonly List<Unit> _units = new List<Unit>(64);
        /// <summary>
        /// Shared empty list used when GetAllUnits receives null.
        /// </summary>
        private readonly Unit[]     _emptyExclusionList = new Unit[0];
        
        public SquadManager(ISquadView view, IArmySpawner armySpawner, InitialBoostCalculator initialBoostCalculator, Guid squadId, SquadData squadData, SquadControl squadControl)
        {
            _squadData = squadData;
            SquadControl = squadControl;
            _armySpawner = armySpawner;
            _view = view;
            _view.SetSquadData(_squadData);
            _initialBoostCalc = initialBoostCalculator;
            _squadData.SquadId = squadId;
        }

        public bool RetreatReady    { get; private set; }
        public bool HasUnits        {
            get
            {
                return _squadData.Units.Count > 0;
            }
        }

        public FVector Position
        {
            get { return _squadData.Position; }
        }

        public SquadControl SquadControl { get; private set; }
        public Guid SquadId { get { return _squadData.SquadId; } }

        /// <summary>
        /// Must run after the units were added through InitializeUnit, since the common speed comes
        /// from those calls.
        /// </summary>
        public void Initialize()
        {
            SetCommonSpeed();

            foreach (var unit in _squadData.Units)
            {
                unit.Initialize(_initialBoostCalc);
            }
        }

        public void DoAreaDamage(FVector position, FInt explosionRadius, int damage)
        {
            var unitsInRange = new List<Unit>();

            for (int i = 0; i < _squadData.Units.Count; i++)
            {
                var unit = _squadData.Units[i];
                var distance = unit.UnitData.Position;

                // Units exactly at explosionRadius are included.
                if (FVector.Distance(distance, position) <= explosionRadius)
                {
                    unitsInRange.Add(unit);
                }
            }

            // Damage is applied in a second pass, so a unit removed through HandleUnitHealthZero
            // cannot shift the indices of the scan above.
            foreach (var unit in unitsInRange)
            {
                var projectile = new ProjectileDamageData(false, damage);
                unit.Health.TakeDamage(projectile);
            }
        }
        
        public void OnPause()
        {
            for ( int i = 0; i < _squadData.Units.Count; i++ )
            {
                var unit  = _squadData.Units[ i ];
                unit.OnPause();
            }
        }

        public void OnUpdate( FInt deltaTime )
        {
            for ( int i = 0; i < _squadData.Units.Count; i++ )
            {
                var unit = _squadData.Units[ i ];
                unit.OnUpdate( deltaTime );
            }

            if ( _squadDeploy != null )
            {
                _squadDeploy.OnUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Example: speeds 5, 3 and 4 give a common speed of 3. With no units left the value stays
        /// null and SetCommonSpeed changes nothing.
        /// </summary>
        private void SolveCommonSpeed()
        {
            _commonSpeed = null;

            foreach (var unit in _squadData.Units)
            {
                var unitConstant = unit.UnitModel.UnitConstant;
                var speed = new FInt(unitConstant.Speed);

                if (!_commonSpeed.HasValue)
                {
                    _commonSpeed = speed;
                }
                else if (_commonSpeed != null && speed < _commonSpeed.Value)
                {
                    _commonSpeed = speed;
                }
            }

            SetCommonSpeed();
        }

        private void SetCommonSpeed()
        {
            if (_commonSpeed != null)
            {
                foreach (var unit in _squadData.Units)
                {
                    unit.UnitMove.Speed = _commonSpeed.Value;
                }
            }
        }

        /// <summary>
        /// Updates the running minimum the same way SolveCommonSpeed does but does not apply it;
        /// Initialize or a later SolveCommonSpeed sets it on the units.
        /// </summary>
        public void InitializeUnit(Unit unit, CommonData.EntityCommons.UnitCommon unitCommon)
        {
            var unitConstant = unit.UnitModel.UnitConstant;
            var speed = new FInt(unitConstant.Speed);

            if (!_commonSpeed.HasValue)
            {
                _commonSpeed = speed;
            }
            else if (_commonSpeed != null && speed < _commonSpeed.Value)
            {
                _commonSpeed = speed;
            }

            unit.UnitData.Position = _squadData.Position;

            // These handlers tie the unit's damage, death and retreat back to this squad.
            unit.Health.OnHealthChanged += HandleUnitDamaged;
            unit.Health.OnHealthZero += HandleUnitHealthZero;

            unit.OnUnitRetreated += DestroyRetreatedUnit;
            _squadData.Units.Add(unit);
        }

        public void ApplyPowerBoost( FInt boostPercentage )
        {
            foreach ( var unit  in _squadData.Units )
            {
                var unitModel = unit.UnitModel;
                // Always built from the model's base damage, so repeated calls replace rather than
                // stack. Example: 40 damage with 0.25 gives 40 + 10 = 50.
                unit.UnitShoot.Damage = unitModel.Damage + Convert.ToInt32(unitModel.Damage * boostPercentage.ToDouble());
            }
        }

        public void HandleUnitDamaged(Health health)
        {
            // targetedUnit is null when the owner is no longer in the squad, and it is passed on
            // as is.
            var targetedUnit = _squadData.Units.FirstOrDefault(u => u.UnitModel.UnitCommon.Id == health.OwnerId);
            _armySpawner.HandleTargetDamaged(targetedUnit);
        }

        /// <summary>
        /// Order: drop the unit from the squad data and spawner, destroy it, recompute the common
        /// speed from the survivors, and tell SquadDeploy. Then tell SquadControl either that the
        /// whole squad is done (no units left) or that this unit counts as having reached its
        /// waypoint, and finally update retreat bookkeeping.
        /// </summary>
        private void HandleUnitHealthZero(Health health)
        {
            var unitToRemove = _squadData.Units.FirstOrDefault(u => u.UnitModel.UnitCommon.Id == health.OwnerId);
            if (unitToRemove != null)
            {
                _squadData.Units.Remove(unitToRemove);
                _armySpawner.RemoveUnit(unitToRemove);
                unitToRemove.Destroy();

                SolveCommonSpeed();

                if (_squadDeploy != null)
                {
                    _squadDeploy.HandleUnitDeath(unitToRemove.UnitModel.UnitCommon.Id);
                }

                if (_squadData.Units.Count == 0)
                {
                    SquadControl.HandleWaypointReached();
                }
                else
                {
                    SquadControl.HandleUnitReachedWaypoint(unitToRemove.UnitModel.UnitCommon.Id);
                }
                
                HandleUnitRetreated(unitToRemove);
            }
            else
            {
                // Reached when the health's owner is not in the squad, for example after it was
                // already removed.
                CombatLog.Error("Could not find unit to remove from squad");
            }
        }

        /// <summary>
        /// Needs DeploySquad to have run, since _squadDeploy is used directly. With an empty squad
        /// OnRetreated fires at once; otherwise it fires from HandleUnitRetreated when the last
        /// recorded unit dies or retreats.
        /// </summary>
        public void Retreat()
        {
            _squadDeploy.StopDeployment();

            foreach (var unit in _squadData.Units)
            {
                _notRetreatedUnits.Add(unit);
            }

            _isRetreating = true;
            StartUnitRetreat();

            if (_notRetreatedUnits.Count == 0)
            {
                RetreatReady = true;
                OnRetreated();
            }
        }

        /// <summary>
        /// Returns the deployed unit types in squad order; SquadControl.OnDeployed is called only
        /// when SquadDeploy raises OnSquadDeployed.
        /// </summary>
        public UnitType[] DeploySquad(FVector position)
        {
            _squadData.Position = position;   
            _squadDeploy = new SquadDeploy(_squadData);

            SquadControl.OnDeployStarted();
            
            _squadDeploy.OnSquadDeployed += () =>
            {
                SquadControl.OnDeployed();
            };
            
            _view.DeploySquad();
            return _squadData.Units.Select(u => u.UnitModel.UnitType).ToArray();
        }

        private void StartUnitRetreat()
        {
            foreach (var unit in _squadData.Units)
            {                
                unit.Retreat(_squadData.Position);
            }
        }

        public void HandleWaypointReached(Guid unitId)
        {
            SquadControl.HandleUnitReachedWaypoint(unitId);
        }

        public void RequestNewTarget()
        {
            SquadControl.FindAndSetNewTarget( null );
        }
        
        /// <summary>
        /// Subscribed to each unit's OnUnitRetreated in InitializeUnit.
        /// </summary>
        public void DestroyRetreatedUnit(Unit unit)
        {
            _squadData.Units.Remove(unit);
            _armySpawner.HandleRetreatedUnit(unit);
            unit.Destroy();
            HandleUnitRetreated(unit);
        }

        /// <summary>
        /// Returns false and changes nothing when no retreat is in progress.
        /// </summary>
        public bool HandleUnitRetreated(Unit unit)
        {
            if (!_isRetreating)
            {
                return false;
            }

            _notRetreatedUnits.Remove(unit);
            CombatLog.Debug( "Not retreated units count: " + _notRetreatedUnits.Count );

            if (_notRetreatedUnits.Count == 0)
            {
                RetreatReady = true;
                OnRetreated();
            }

            return true;
        }

        /// <summary>
        /// Matches by Health reference, so every unit whose current target shares the destroyed
        /// unit's Health is notified.
        /// </summary>
        public void NotifyUnitDestroyed(Unit targetUnit)
        {
            foreach (var unit in _squadData.Units)
            {
                var unitShoot = unit.UnitShoot;

                if (unitShoot.Target != null && unitShoot.Target.Health == targetUnit.Health)
                {
                    unit.OnTargetUnitDestroyed();
                }
            }
        }

        /// <summary>
        /// Exclusion is by reference, and null means no exclusion. Example: units A, B and C
        /// excluding B return A and C.
        /// </summary>
        public Unit[] GetAllUnits(Unit[] exclusionList = null)
        {
            if (exclusionList == null)
            {
                exclusionList = _emptyExclusionList;
            }

            _units.Clear();

            foreach (var unit in _squadData.Units)
            {
                var excluded = false;

                foreach (var toExclude in exclusionList)
                {
                    if (toExclude == unit)
                    {
                        excluded = true;
                        break;
                    }
                }

                if (!excluded)
                {
                    _units.Add(unit);
                }
            }

            var unitsArray = _units.ToArray();

            return unitsArray;
        }
    }
}
