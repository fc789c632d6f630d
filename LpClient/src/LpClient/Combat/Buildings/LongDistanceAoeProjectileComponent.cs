/*
 * Shows a rocket that flies along a Bezier curve driven by the combat tick instead of its own
 * Update. SetTargetInfo places the rocket one sorting layer below or above its launcher depending
 * on facing, then starts the curve. OnUpdate advances the curve with the fixed-point delta and
 * points the rocket at the next curve position. InstantiateExplosion spawns the area effect and
 * sound, and DestroyProjectile removes the object.
 */
using Combat;
using Common.MathUtils.FixedPointMath;
using LpClient.Audio;
using LpClient.Combat.Projectile;
using LpClient.Effects;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class LongDistanceAoeProjectileComponent : ProjectileComponent, ILongDistanceAoeProjectileView
    {
        public GameObject AoeEffect;
        public Vector3 WorldUp;
        private Bezier _bezier;

        private void Awake()
        {
           // A prefab without a Bezier component makes SetTargetInfo and OnUpdate unusable.
           _bezier= GetComponent<Bezier>();

        }

        public override void SetTargetInfo(FVector targetPosition, double flightTime, float velocity)
        {
            base.SetTargetInfo(targetPosition, flightTime, velocity);

            bool isRocketBehindLauncher = IsRocketBehindLauncher();
            // Facings 2 to 9 count as behind the launcher and draw one layer below it; any other
            // facing draws one layer above.
            SetLayer(isRocketBehindLauncher ? ProjectileData.ParentLayer - 1 : ProjectileData.ParentLayer + 1);
            if (!isRocketBehindLauncher)
                transform.position -= new Vector3(0.3f, 0.3f, 0.3f);
            _bezier.StartBezier(this.transform.position, this.TargetPosition, (float)flightTime, false, false);
        
            // The curve is advanced in OnUpdate below, with the combat tick's delta.
            _bezier.SetManualUpdate();
        }

        private void Destroy()
        {
            this.gameObject.SetActive(false);
        }

        private void Update()
        {
           
        }

        public override void DestroyProjectile()
        {
            // Clearing the Bezier makes any later OnUpdate do nothing while the object is being
            // destroyed.
            this._bezier = null;

            Destroy(this.gameObject);
        }

        public void InstantiateExplosion(FVector position)
        {
            Instantiate(AoeEffect, position.ToVector2(), Quaternion.identity);

            AudioManager.Instance.PlaySound(SoundName.LargeExplosion);
        }

        public override void OnUpdate(FInt deltaTime)
        {
            if (this._bezier != null)
            {
                _bezier.OnUpdate(deltaTime.ToFloat());

                // LookAt turns the rocket's forward axis toward the next curve point, with WorldUp
                // as the up hint.
                transform.LookAt(_bezier.NextPosition, WorldUp);
            }
        }

        private bool IsRocketBehindLauncher()
        {

            // For example, facing 5 counts as behind the launcher, while facing 1 or 10 counts as
            // in front.
            if (CurrentFacing != null && (1 < CurrentFacing && CurrentFacing <= 9))
            {
                return true;
            }
            return false;
        }

        private void SetLayer(int layer)
        {
            MeshRenderer mr = GetComponentInChildren<MeshRenderer>();
            // Only the first MeshRenderer found among the children receives the sorting order.
            mr.sortingOrder = layer;
        }

    }
}
