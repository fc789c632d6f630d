/*
 * Feeds AttackSprite8Direction the direction from the projectile's launch point to the target of
 * the ProjectileComponent found above it in the hierarchy, updating every frame.
 */
using LpClient.BuildingSystem.Building;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Projectile
{
    public class ProjectileSprite8Direction : AttackSprite8Direction
    {
        private Vector2 _startPosition;
        private ProjectileComponent _projectile;
       
        void Start()
        {
            // The launch point is captured once here, so the sprite's direction changes only if
            // the target moves.
            _projectile = GameObjectUtilsExtension.GetComponentInParentRecursive<ProjectileComponent>(transform);
            _startPosition = transform.position;
            UpdateFacing();
        }

        void Update()
        {
            UpdateFacing();
        }

        private void UpdateFacing()
        {
            Vector2 dir = FindDirection();
            SetDirection(dir);
        }

        /// <summary>
        /// Overrides the base lookup so the direction comes from the projectile's target rather
        /// than from the sprite's own state.
        /// </summary>
        protected override Vector2 FindDirection()
        {
            Vector2 dir = (_projectile.TargetPosition - _startPosition).normalized;

            return dir;
        }
    }
}
