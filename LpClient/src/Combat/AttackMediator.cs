/*
 * Passes destruction, revival and unit removal events between the army, building and projectile
 * managers. A destroyed building is dropped as a target by the army and then handled by
 * projectiles. A revived building goes back to the army. A removed unit goes to the building
 * manager and then to the projectile manager. All wiring happens in the constructor, and no
 * unsubscription is shown.
 */
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace Combat
{
    public class AttackMediator
    {
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly ArmyActionsManager _armyActionsManager;
        private readonly ProjectileManager _projectileManager;
        public AttackMediator(ArmySpawner armySpawner, ArmyActionsManager armyActionsManager,
            CombatBuildingManager combatBuildingManager, ProjectileManager projectileManager)
        {
            // The spawner is used only to subscribe and is not stored.
            armySpawner.OnUnitRemoved += HandleUnitRemoved;
                
            _armyActionsManager = armyActionsManager;

            _combatBuildingManager = combatBuildingManager;
            _combatBuildingManager.OnBuildingDestroyed += HandleBuildingDestroyed;
            _combatBuildingManager.OnBuildingRevived += HandleBuildingRevived;

            _projectileManager = projectileManager;
        }

        private void HandleBuildingDestroyed(BuildingType type, CombatBuilding building)
        {
            _armyActionsManager.DestroyTarget(building);
            _projectileManager.HandleBuildingDestroyed(type, building);
        }

        private void HandleBuildingRevived(BuildingType type, CombatBuilding building)
        {
            _armyActionsManager.HandleRevived(building);
        }

        private void HandleUnitRemoved(UnitCommon unitCommon)
        {
            _combatBuildingManager.HandleUnitRemoved(unitCommon);
            _projectileManager.HandleUnitRemoved(unitCommon);
        }
    }
}
