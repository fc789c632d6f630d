/*
 * Fighter projectile with two visuals. The first moves toward the target on each simulation tick.
 * The second appears after Delay seconds, takes one step and is hidden again. Destruction is also
 * postponed by Delay.
 */
using System.Collections;
using Common.MathUtils.FixedPointMath;
using Combat;
using LpClient.Combat.Projectile;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Units.UnitSpesific
{
    public class FighterProjectileComponent : ProjectileComponent
    {
        public Transform FirstProjectile;
        public Transform SecondProjectile;
        public float Delay;

        public override void SetTargetInfo(FVector targetPosition, double flightTime, float velocity)
        {
            base.SetTargetInfo(targetPosition, flightTime, velocity);

            StartCoroutine(MoveSecondProjectile(Delay));
        }

        public override void DestroyProjectile()
        {
            StartCoroutine(DelayedDestroy(Delay));
        }

        public override void OnUpdate(FInt deltaTime)
        {
            if (IsDestroyed == false && ProjectileData != null && transform != null)
            {
                // The step is deltaTime times Velocity, e.g. 0.02 s at 10 units/s moves 0.2 units;
                // MoveTowards never overshoots the target.
                FirstProjectile.position = Vector2.MoveTowards(FirstProjectile.position, TargetPosition,
                    deltaTime.ToFloat() * Velocity);
            }
        }

        private IEnumerator MoveSecondProjectile(float delay)
        {
            if (IsDestroyed == false && ProjectileData != null && transform != null)
            {
                yield return new WaitForSeconds(delay);

                SecondProjectile.SetState(true);
                SecondProjectile.position = Vector2.MoveTowards(SecondProjectile.position, TargetPosition,
                    Time.deltaTime * Velocity);

                yield return null;

                // After one frame the second projectile is hidden again, having taken a single
                // step.
                SecondProjectile.SetState(false);
            }
        }

        private IEnumerator DelayedDestroy(float delay)
        {
            yield return new WaitForSeconds(delay);

            // Holds back the base destruction until the delay given to the second projectile has
            // passed.
            base.DestroyProjectile();
        }
    }
}
