/*
 * Fix bot projectile that can spawn its heal effect at a simulated position, scaled uniformly to
 * the heal radius; e.g. radius 1.5 gives scale (1.5, 1.5, 1.5).
 */
using Common.MathUtils.FixedPointMath;
using Combat;
using LpClient.Combat.Projectile;
using UnityEngine;

namespace LpClient.Combat.Units.UnitSpesific
{
    public class FixBotProjectileComponent : ProjectileComponent, IFixBotProjectileView
    {
        public GameObject HealEffect;

        public void InstantiateHealEffect(FVector position, FInt radius)
        {
            var instance = Instantiate(HealEffect, FPointConversionUtilities.ToVector2(position), Quaternion.identity) as GameObject;
            var floatRadius = radius.ToFloat();
            instance.transform.localScale = new Vector3(floatRadius, floatRadius, floatRadius);
        }
    }
}
