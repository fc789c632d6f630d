/*
 * Builds a combat Unit from a UnitCommon record. A model and a data object are made first and the
 * view is initialized with the data, then health and deployment parts are created. The unit type
 * then chooses the shooting, moving and unit classes. The shooter is created before the mover
 * because the mover takes it as an argument, and both go into the unit. The managers and random
 * generator from the constructor are passed to every part.
 */
using CommonData.TypeEnums;
using Common.Logic;
using Common.Utilities;
using UnityEngine;

namespace Combat.Units
{
    public class UnitFactory
    {
        #region Methods

        private readonly ProjectileManager _projectileManager;
        private readonly GridManager _gridManager;
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly ArmyActionsManager _armyActionsManager;
        private readonly MineManager _mineManager;
        private readonly IRandomGenerator _randomGenerator;

        public UnitFactory( ProjectileManager projectileManager, GridManager gridManager,
                CombatBuildingManager combatBuildingManager,
                ArmyActionsManager armyActionsManager,
                MineManager mineManager, IRandomGenerator randomGenerator )
        {
            _projectileManager = projectileManager;
            _gridManager = gridManager;
            _combatBuildingManager = combatBuildingManager;
            _armyActionsManager = armyActionsManager;
            _mineManager = mineManager;
            _randomGenerator = randomGenerator;
        }

        #endregion

        #region Methods

        public Unit Create( IUnitView unitView, SquadManager squadManager, CommonData.EntityCommons.UnitCommon unitCommon )
        {
            Unit unit;
            // UnitModel and UnitData are built once and shared by every part created below, so all
            // of them work on the same unit state.
            UnitModel unitModel = new UnitModel( unitCommon );

            UnitData unitData = new UnitData( unitView, unitModel );
            unitView.Initialize( unitData );

            // Health is keyed by the Id from unitCommon.
            Health health = new Health( unitView.GetHealthView(), unitCommon.Id );
            UnitDeploy unitDeploy = new UnitDeploy( unitView, unitData, _mineManager );

            // The byte type from UnitCommon is cast to UnitType, and a value with no case here
            // throws.
            switch( (UnitType)unitCommon.Type )
            {
                // These four types share the plain shooter and mover. TeslaRunner below differs
                // only in using TeslaGuyShoot.
                case UnitType.BasicSoldierBot:
                case UnitType.EnforcerBot:
                case UnitType.SweeperBot:
                case UnitType.AntiAir:
                    UnitShoot unitShoot = new UnitShoot( unitView, unitView.GetShootView(), unitData, _projectileManager, _randomGenerator );
                    UnitMove unitMove = new UnitMove( unitView, unitShoot, squadManager, unitModel, unitData, _gridManager, _mineManager, _randomGenerator, _combatBuildingManager );
                    unit = new Unit( unitView, unitShoot, unitData, unitMove, unitModel, unitDeploy, health, _gridManager, _combatBuildingManager, _mineManager, _randomGenerator );
                    break;
                case UnitType.TeslaRunner:
                    unitShoot = new TeslaGuyShoot( unitView, unitView.GetShootView(), unitData, _projectileManager, _combatBuildingManager, _randomGenerator );
                    unitMove = new UnitMove( unitView, unitShoot, squadManager, unitModel, unitData, _gridManager, _mineManager, _randomGenerator, _combatBuildingManager );
                    unit = new Unit( unitView, unitShoot, unitData, unitMove, unitModel, unitDeploy, health, _gridManager, _combatBuildingManager, _mineManager, _randomGenerator );
                    break;

                // The RepairBot shooter also takes the squad and ArmyActionsManager, and it is
                // paired with FixBotMove and FixBotUnit.
                case UnitType.RepairBot:
                    unitShoot = new FixBotShoot( unitView, unitView.GetShootView(), unitData, _projectileManager,
                            squadManager, _armyActionsManager, _randomGenerator );
                    unitMove = new FixBotMove( unitView, unitShoot, squadManager, unitModel, unitData, _gridManager, _mineManager, _randomGenerator, _combatBuildingManager );
                    // The shooter exists before the unit does, so the FixBotShoot is given its
                    // FixBotUnit through SetUnit right after the unit is built.
                    unit = new FixBotUnit( unitView, unitShoot, unitData, unitMove, unitModel, unitDeploy, health, _gridManager, _combatBuildingManager, _mineManager, _randomGenerator );

                    ((FixBotShoot)unitShoot).SetUnit( unit );
                    break;

                default:
                    // This throws with the raw byte value after the view, health and deploy parts
                    // have already been created.
                    throw new System.ArgumentOutOfRangeException( "unitType", unitCommon.Type, null );
            }

            return unit;
        }

        #endregion
    }
}
