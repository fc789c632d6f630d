/*
 * Connects combat shooting logic to the scene: it keeps the Shoot logic object and spawns
 * projectile views at fixed-point positions, raising OnAfterShot after each spawn. It also shows a
 * Tesla lightning effect when the same object carries one.
 */
using System;
using Combat;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;
using LpClient.Combat.Projectile;
using LpClient.Effects.Lighting;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Shoot
{
    
public class ShootComponent : MonoBehaviour, IShootView
{
    public GameObject ProjectilePrefab;
    /// <summary>
    /// Starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action OnAfterShot = () => { };
    protected int _spriteFacing;

    public global::Combat.Shoot Shoot
    {
        get;
        private set;
    }

    public void InitializeWithLogic(global::Combat.Shoot shoot)
    {
        Shoot = shoot;
    }

    public IProjectileView InitializeProjectileView(FVector projectilePosition)
    {
        var bulletInstance = Instantiate(ProjectilePrefab);
        bulletInstance.transform.position = FPointConversionUtilities.ToVector2(projectilePosition);
        // Raised after the projectile is placed and before its view is returned.
        OnAfterShot();

        return bulletInstance.GetComponent<ProjectileComponent>();
    }


    public void TryCreateTeslaLightingEffect(FVector currentPosition, FVector targetPosition)
    {
        // Objects without a TeslaLightningEffect get no effect and no error.
        var lighting = GetComponent<TeslaLightningEffect>();
        if (lighting != null)
            lighting.DisplayEffect(FPointConversionUtilities.Convert(currentPosition), FPointConversionUtilities.Convert(targetPosition));
    }

    public void SetSpriteFacing(int facing)
    {
        _spriteFacing = facing;
    }
}

}
