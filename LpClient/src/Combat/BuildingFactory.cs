/*
 * Assembles a combat building from a view and its saved data. One BuildingModel is shared by a
 * shield, a health component that holds that shield, an optional generic shooter, the building
 * script chosen by type and a health state controller. The factory keeps the managers and random
 * generator it was given and hands them to the parts it builds. Once the script exists, the model
 * is registered on the pathing grid (mines excepted), and the controller is attached before the
 * building is returned.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Utilities;

namespace Combat
{
    public class BuildingFactory
    {
		private readonly ProjectileManager _projectileManager;
		private readonly ArmyActionsManager _armyActionsManager;
		private readonly BuildingProjectileFactory _buildingProjectileFactory;
		private readonly MineManager _mineManager;
		private readonly GridManager _gridManager;
	    private readonly IRandomGenerator _randomGenerator;

	    public BuildingFactory(ProjectileManager projectileManager, ArmyActionsManager armyActionsManager, BuildingProjectileFactory buildingProjectileFactory, MineManager mineManager, GridManager gridManager, IRandomGenerator randomGenerator)
		{
			_projectileManager = projectileManager;
			_armyActionsManager = armyActionsManager;
			_buildingProjectileFactory = buildingProjectileFactory;
			_mineManager = mineManager;
		    _gridManager = gridManager;
		    _randomGenerator = randomGenerator;
		}

	    /// <summary>
	    /// The shoot view is optional: without one the generic shoot stays null and is passed on as
	    /// null, for example to a plain CombatBuilding.
	    /// </summary>
	    public CombatBuilding Create(IBuildingView view, BuildingCommon buildingCommon)
        {
            var buildingModel = new BuildingModel(buildingCommon);
            var shield = new Shield(view.GetShieldView(), buildingModel);
	        var health = new BuildingHealth(view.GetHealthView(), buildingModel);
		    // Health is linked to the shield before any script is built, so the chosen script
		    // receives an already connected health and shield pair.
		    health.SetShield(shield);

		    BuildingShoot shoot = null;
		    var shootView = view.GetShootView();
		    if (shootView != null)
		    {
			    shoot = new BuildingShoot(shootView, _projectileManager, buildingModel, _armyActionsManager,
				    _buildingProjectileFactory,_randomGenerator);
		    }
		    CombatBuilding combatBuilding;
		    // An upgrading building always gets a plain CombatBuilding with the generic shoot,
		    // whatever its type, so the type-specific scripts apply only to buildings that are not
		    // upgrading.
		    if (buildingCommon.IsUpgrading)
		    {
				// Let's create two different kind of combat building scripts, for an upgrade script and normal script
				combatBuilding = new CombatBuilding(view, buildingModel, health, _armyActionsManager, shield, shoot);
			}
		    else
		    {
			    combatBuilding = SolveScriptsBasedOnBuildingType(view, buildingCommon, shoot, shootView, buildingModel, health, shield);
			}

			// The as cast leaves DefenceBuilding null for any script that is not a
			// DefenceBuilding, such as Mine, Outpost or the base CombatBuilding.
			var healthController = new BuildingHealthStateController(view, health, true)
			{
				DefenceBuilding = combatBuilding as DefenceBuilding
			};
			// Mines are kept off the pathing grid, so the cells under them keep their state. Every
			// other type is registered, and the grid adds the building id with Dictionary.Add, so
			// a second Create for the same id throws.
			if (buildingCommon.Type != (int)BuildingType.MINE)
			{
				_gridManager.HandleBuildingAdded(buildingModel);
			}
		    combatBuilding.BuildingHealthStateController = healthController;
            return combatBuilding;
        }

	    /// <summary>
	    /// Picks the script by type. The shoot parameter is only a local copy: TeslaLvl2, Corroder,
	    /// Tesla and HowitzerLvl2 replace it with their own shooter built from the same shoot view.
	    /// Gun, CannonLvl2, BlackHole, Outpost and the default case keep the generic one from
	    /// Create.
	    /// </summary>
	    private CombatBuilding SolveScriptsBasedOnBuildingType(IBuildingView view, BuildingCommon buildingCommon, BuildingShoot shoot, IShootView shootView, BuildingModel buildingModel, BuildingHealth health, Shield shield)
	    {
		    CombatBuilding combatBuilding;
		    switch ((BuildingType) buildingCommon.Type)
		    {
                    case BuildingType.TeslaLvl2:
                        shoot = new FastShooterShoot(shootView, _projectileManager, buildingModel, _armyActionsManager,_buildingProjectileFactory, _randomGenerator);
                        // DefenceBuilding takes the shoot before the shield, while
                        // LongDistanceAoe, BlackHoleBuilding, Outpost and CombatBuilding take the
                        // shield first.
                        combatBuilding = new DefenceBuilding(view, buildingModel, health, _armyActionsManager, shoot, shield, _randomGenerator);
                    break;
                    case BuildingType.Gun:
                    case BuildingType.CannonLvl2:
					    combatBuilding = new DefenceBuilding(view, buildingModel, health, _armyActionsManager, shoot, shield, _randomGenerator);
						break;
                    case BuildingType.Corroder:
                        shoot = new CorroderShoot(shootView, _projectileManager, buildingModel, _armyActionsManager, _buildingProjectileFactory, _randomGenerator);
					    combatBuilding = new DefenceBuilding(view, buildingModel, health, _armyActionsManager, shoot, shield, _randomGenerator);
					    break;
			    case BuildingType.Tesla:
				    shoot = new TeslaShoot(shootView, _projectileManager, buildingModel, _armyActionsManager,_buildingProjectileFactory, _randomGenerator);
				    combatBuilding = new DefenceBuilding(view, buildingModel, health, _armyActionsManager, shoot, shield, _randomGenerator);
				    break;
			    case BuildingType.HowitzerLvl2:
				    shoot = new LongDistanceAoeShoot(shootView, _projectileManager, buildingModel, _armyActionsManager, _buildingProjectileFactory, _randomGenerator);
				    combatBuilding = new LongDistanceAoe(view, buildingModel, health, _armyActionsManager, shield, shoot, _randomGenerator);
				    break;
			    case BuildingType.MINE:
				    // A mine gets neither shield nor shoot and is built with the mine manager
				    // instead.
				    combatBuilding = new Mine(view, buildingModel, health, _armyActionsManager,_mineManager);
				    break;
			    case BuildingType.BlackHole:
				    combatBuilding = new BlackHoleBuilding(view, buildingModel, health, _armyActionsManager, shield, shoot, _randomGenerator);
				    break;
			    case BuildingType.Outpost:
					combatBuilding = new Outpost(view, buildingModel, health, _armyActionsManager, shield, shoot);
				    break;
			    // Any type not listed, including a number with no named BuildingType, falls back
			    // to the base script.
			    default:
				    combatBuilding = new CombatBuilding(view, buildingModel, health, _armyActionsManager, shield, shoot);
				    break;
		    }
		    return combatBuilding;
	    }
	}
}
