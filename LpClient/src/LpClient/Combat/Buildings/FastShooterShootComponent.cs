/*
 * Shows the fast shooter's firing effect. InitializeEffect runs per shot and resets the lifetime
 * timer. It creates a new child effect only when none exists or the sprite facing changed, placing
 * it at that facing's projectile offset. Update turns the effect to the 16-direction facing angle
 * while a target is set. Update destroys the effect once FoamerEffectTime passes without a new
 * shot. SetTarget and RemoveTarget only control this rotation.
 */
using Common.MathUtils.FixedPointMath;
using UnityEngine;
using Combat;
using Common;
using LpClient.Combat.Shoot;

namespace LpClient.Combat.Buildings
{
    public class FastShooterShootComponent : ShootComponent, IFastShooterShootView
    {
        public GameObject Effect;

        private GameObject _currentEffect;

        private float _timeSinceLast;

        private ShootTarget _target;

        private int _lastFacing;

        private void Update()
        {
            if (this._currentEffect != null)
            {
                _timeSinceLast += Time.deltaTime;

                if (_target != null)
                {
                    FInt currentFacingAngle = FacingSolver.GetAngleFacing16(this._spriteFacing);
                    // This sets a world rotation, overriding whatever rotation the parent building
                    // has.
                    this._currentEffect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -currentFacingAngle.ToFloat()));

                }
                // Steady firing keeps one effect alive because each InitializeEffect call resets
                // _timeSinceLast to 0.
                if (_timeSinceLast >= CombatSettings.FoamerEffectTime)
                {
                    Destroy(this._currentEffect);
                    this._currentEffect = null;
                }
            }
        }

        public float getAngle180(Vector3 vector1, Vector3 vector2)
        {
            // The result is the angle in degrees, signed by the z of the cross product. For
            // (1,0,0) to (0,1,0) the z is 1, giving 90, and the reverse gives -90; Mathf.Sign(0)
            // is 1, so parallel vectors give 0 or 180.
            return Mathf.Sign(Vector3.Cross(vector1, vector2).z)*Vector3.Angle(vector1, vector2);
        }
        public float getAngle360(Vector3 vector1, Vector3 vector2)
        {
            float angle = getAngle180(vector1, vector2);
            // Negative angles wrap into 0..360, so -90 becomes 270.
            return angle < 0 ? angle + 360 : angle;
        }

        public void InitializeEffect(FVector[] projectilePositions)
        {
            this._timeSinceLast = 0;

            // An unchanged facing reuses the existing effect, so only its timer restarts.
            if (this._currentEffect == null || this._lastFacing != this._spriteFacing)
            {
                if (this._currentEffect != null)
                {
                    Destroy(this._currentEffect);
                    this._currentEffect = null;
                }
                _lastFacing = this._spriteFacing;
            
                this._currentEffect = (GameObject)Instantiate(this.Effect);
                this._currentEffect.transform.parent = this.transform;

                Vector2 calculatedPosition = Vector2.zero; 

                if (projectilePositions != null)
                {
                    // Offsets are indexed by facing. When the array is too short, for example
                    // facing 5 with 4 entries, a warning is logged and the effect stays at the
                    // building's local origin.
                    if (projectilePositions.Length > this._spriteFacing)
                    {
                        calculatedPosition += projectilePositions[this._spriteFacing].Convert();
                    }
                    else
                    {
                        CombatLog.Warning("No projectile position found for facing " + this._spriteFacing);
                    }
                }

                this._currentEffect.transform.localPosition = calculatedPosition;
            }
        }

        public void SetTarget(ShootTarget target)
        {
            this._target = target;
        }

        public void RemoveTarget()
        {
            this._target = null;
        }
    }
}
