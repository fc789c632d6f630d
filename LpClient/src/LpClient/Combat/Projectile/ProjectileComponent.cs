/*
 * Moves a projectile view in a straight line toward its target at a speed chosen so the trip lasts
 * the given flight time. Initialize places it at the data's position. SetTargetInfo then sets the
 * target and speed, and it needs ProjectileData from Initialize. OnUpdate moves it forward by a
 * fixed-point time step, and DestroyProjectile marks it destroyed and removes the object.
 */
using System;
using Common.MathUtils.FixedPointMath;
using Combat;
using UnityEngine;

namespace LpClient.Combat.Projectile
{
    public class ProjectileComponent : MonoBehaviour, IProjectileView
    {
        protected ProjectileData ProjectileData;
        protected float Velocity;

        public Vector2 TargetPosition { get; private set; }
        /// <summary>
        /// Stays null unless the overload that takes a facing was used.
        /// </summary>
        public int? CurrentFacing { get; private set; }
        protected bool IsDestroyed;

        public virtual void Initialize(ProjectileData projectileData, int currentFacing)
        {
            Initialize(projectileData);
            CurrentFacing = currentFacing;
        }

        public virtual void Initialize(ProjectileData projectileData)
        {
            ProjectileData = projectileData;
            transform.position = projectileData.Position.ToVector2();
        }

        public virtual void SetTargetInfo(FVector targetPosition, double flightTime, float velocity)
        {
            TargetPosition = targetPosition.ToVector2();

            // Flight times below 0.01 in magnitude become 0.1 to avoid dividing by zero; for
            // example, a distance of 5 then gives a speed of 50.
            if (Math.Abs(flightTime) < 0.01f)
            {
                flightTime = 0.1f;
            }

            // The distance is measured from ProjectileData.Position, the spawn point. For example,
            // a distance of 6 over a flight time of 2 gives a speed of 3 units per second.
            Velocity = FIntConversions.ToFloat(FVector.Distance(ProjectileData.Position, targetPosition) / new FInt(flightTime));
        }

        public virtual void DestroyProjectile()
        {
            IsDestroyed = true;
            Destroy(gameObject);
        }

        public virtual void OnUpdate(FInt deltaTime)
        {
            if (!IsDestroyed && this.ProjectileData != null && transform != null)
            {
                // MoveTowards stops at the target rather than overshooting it.
                transform.position = Vector2.MoveTowards(transform.position, TargetPosition, deltaTime.ToFloat() * Velocity);
            }
        }
    }
}
