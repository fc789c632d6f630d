/*
 * Shakes a building when it takes damage. Initialize records the resting position and subscribes
 * Shake to plain health changes and to external changes of damage type. InitException must come
 * after Initialize and pins chosen transforms at their world positions. While shaking, Update
 * moves the building toward a random nearby point and back at a fixed speed. Each new hit restarts
 * the timer, and once BuildingShakeTime passes Reset snaps the building back.
 */
using System;
using System.Collections.Generic;
using Common.MathUtils.FixedPointMath;
using LpClient.Utility;
using UnityEngine;
using Combat;
using LpClient.Combat.Health;

namespace LpClient.Combat.Buildings
{
    public class BuildingShake : MonoBehaviour
    {
        private Dictionary<Transform, Vector3> _exceptionsOriginalPositions;

        private bool _isShaking;
        private float _shakeTime;

        private Vector3 _originalPosition;
        private Vector3? _targetPosition;

        private HealthComponent _healthComponent;
        private readonly System.Random _random = new System.Random();

        public void Initialize(HealthComponent healthComponent)
        {
            // The dictionary is created here, so InitException called before Initialize throws a
            // null reference.
            this._exceptionsOriginalPositions = new Dictionary<Transform, Vector3>();
            // The resting position is captured now; the shake always returns the building to this
            // point.
            this._originalPosition = this.transform.position;
            this._healthComponent = healthComponent;

            this._healthComponent.Health.OnHealthModified += Shake;
            this._healthComponent.Health.OnHealthExternallyModified += (type, amount, health) =>
            {
                if (type == ExternalHealthModificationType.Damage)
                {
                    Shake(amount, health);
                }
            };

        }

        public void InitException(List<Transform> exceptions)
        {
            foreach (var exception in exceptions)
            {
                // Positions are recorded at call time, and Dictionary.Add throws if the same
                // transform is registered twice.
                this._exceptionsOriginalPositions.Add(exception, exception.position);
            }
        }

        private void Shake(int damage, global::Combat.Health health)
        {
            // Zero or negative amounts, such as heals, never start a shake.
            if (damage > 0)
            {
                if (this._isShaking)
                {
                    // Damage during a shake restarts the timer, so repeated hits extend it.
                    this._shakeTime = 0;
                }
                else
                {
                    this._isShaking = true;
                }
            }
        }

        private void Update()
        {
            if (!this._isShaking)
            {
                return;
            }
            this._shakeTime += Time.deltaTime;

            // Reset does not end this frame, so the movement step below still runs once after the
            // snap-back.
            if (this._shakeTime >= CombatSettings.BuildingShakeTime)
            {
                Reset();
            }

            // The step is speed times frame time; for example, speed 2 at 0.016 s moves the
            // building at most 0.032 units.
            float maxDistanceDelta = CombatSettings.BuildingShakeSpeed * Time.deltaTime;
            if (this._targetPosition.HasValue) // Going towards a random spot
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, this._targetPosition.Value, maxDistanceDelta);
                // The exceptions are put back after each move, so children listed here stay fixed
                // in world space while the building shakes.
                ResetExceptionalTransforms();
                if (Vector3.Distance(this.transform.position, this._targetPosition.Value) < 0.01f)
                {
                    this._targetPosition = null;
                }
            }
            else // Going back to original position
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, this._originalPosition, maxDistanceDelta);
                ResetExceptionalTransforms();
                if (Vector3.Distance(this.transform.position, this._originalPosition) < 0.01f)
                {
                    // A new target is picked only after the building is back within 0.01 of its
                    // resting point, so the motion alternates out and back.
                    GetNewTargetPosition();
                }
            }
        }

        private void Reset()
        {
            this.transform.position = this._originalPosition;

            ResetExceptionalTransforms();

            this._isShaking = false;
            this._shakeTime = 0;
        }

        private void ResetExceptionalTransforms()
        {
            foreach (var pair in this._exceptionsOriginalPositions)
            {
                pair.Key.position = pair.Value;
            }
        }

        private void GetNewTargetPosition()
        {
            // A random whole-degree angle from 0 to 359 is applied to (1, 1) through Rotate. The
            // result is scaled by BuildingShakeAmount and added to the current position, and
            // converting the Vector2 gives a target z of 0.
            int randomValue = _random.Next(0, 360);
            Vector2 shakeVector = new Vector2(1, 1);
            shakeVector = shakeVector.Rotate(randomValue);
            shakeVector = shakeVector * CombatSettings.BuildingShakeAmount;
            shakeVector += (Vector2) this.transform.position;
            this._targetPosition = shakeVector;

        }
    }
}
