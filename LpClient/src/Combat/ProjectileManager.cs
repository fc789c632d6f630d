/*
 * Keeps the list of live projectiles, updates them in insertion order, and destroys those aimed at
 * a unit or building that has been removed. AddProjectile attaches a handler that takes a
 * projectile out of the list when it is destroyed, then passes it the building and army managers.
 * Initialize must therefore be called before any projectiles are added. DestroyProjectiles tears
 * down only the views and leaves the list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ProjectileManager
    {
        private CombatBuildingManager _combatBuildingManager;
        private readonly List<Projectile> _projectiles = new List<Projectile>();
        private readonly ArmyActionsManager _armyActionsManager;

        public ProjectileManager(ArmyActionsManager armyActionsManager)
        {
            _armyActionsManager = armyActionsManager;
        }

        public void Initialize(CombatBuildingManager combatBuildingManager)
        {
            _combatBuildingManager = combatBuildingManager;
        }

        public void HandleUnitRemoved(UnitCommon unitCommon)
        {
            RemoveProjectile(unitCommon.Id);
        }

        public void HandleBuildingDestroyed(BuildingType type, CombatBuilding building)
        {
            RemoveProjectile(building.BuildingModel.BuildingCommon.Id);
        }

        public void AddProjectile(Projectile p)
        {
            _projectiles.Add(p);
            var eventHandler = new Projectile.ProjectileEvent(() =>
            {
                _projectiles.Remove(p);
            });
            p.OnProjectileDestoyed += eventHandler;
            // The manager passed here is whatever Initialize last stored, so a projectile added
            // before Initialize receives null.
            p.Initialize(_combatBuildingManager,_armyActionsManager);
        }

        private void RemoveProjectile(Guid targetId)
        {
            // The matches are copied with ToArray because HandleDestroyingProjectile raises the
            // destroy event, which removes each projectile from _projectiles during the loop.
            // Matching uses the target Health's OwnerId against the removed entity's Id.
            var projectilesToDestroy = _projectiles.Where(p => p.Target != null && p.Target.Health != null && p.Target.Health.OwnerId == targetId).ToArray();
            foreach (var projectile in projectilesToDestroy)
            {
                projectile.HandleDestroyingProjectile();
            }
        }

        public void OnUpdate(FInt deltaTime)
        {
            // Count is re-read on every pass, so the loop follows additions and removals made
            // during projectile updates.
            for (int index = 0; index < _projectiles.Count; index++)
            {
                _projectiles[index].OnUpdate(deltaTime);
            }
        }

        public void DestroyProjectiles()
        {
            // DestroyProjectile does not raise OnProjectileDestoyed, so every projectile stays in
            // _projectiles and OnUpdate keeps updating it.
            var projectilesList = _projectiles;
            for (int index = 0; index < projectilesList.Count; index++)
            {
                var projectile = projectilesList[index];
                projectile.DestroyProjectile();
            }
        }
    }
}
