/*
 * Tesla unit shoot component that shows the lightning effect between two simulated positions. It
 * does nothing when no TeslaLightningEffect is attached to the same object.
 */
using Common.MathUtils.FixedPointMath;
using Combat;
using LpClient.Combat.Shoot;
using LpClient.Effects.Lighting;
using UnityEngine;

namespace LpClient.Combat.Units.UnitSpesific
{
    public class TeslaGuyShootComponent : ShootComponent, ITeslaGuyShootView
    {
        public void InstantiateEffect(FVector currentPosition, FVector targetPosition)
        {
            var teslaLightningEffect = GetComponent<TeslaLightningEffect>();
            if (teslaLightningEffect != null)
            {
                teslaLightningEffect.DisplayEffect(FPointConversionUtilities.ToVector2(currentPosition), FPointConversionUtilities.ToVector2(targetPosition));
            }
        }
    }
}
