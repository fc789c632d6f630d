/*
 * Spawns impact effect prefabs around a damaged object, limited by time. Initialize subscribes to
 * the Health events of a HealthComponent: direct health changes and external changes of the Damage
 * type. Each positive amount spawns an impact around this transform, unless the previous one
 * appeared no more than ProjectileImpactMinDelay seconds earlier. The position is Vector2.one
 * rotated by a random whole angle and scaled by ProjectileImpactOffset.
 */
using System;
using Common.MathUtils.FixedPointMath;
using Combat;
using LpClient.Combat.Health;
using LpClient.Utility;
using UnityEngine;
using Random = System.Random;

namespace LpClient.Combat.Projectile
{
    public class ProjectileImpact : MonoBehaviour
    {
        private HealthComponent _health;
        private float _timeSinceLast = 0;
        private Random _random = new Random();
        private Transform _projectileImpactParent;
        private float _z;

        /// <summary>
        /// HealthComponent.Initialize must have run first so that Health is set. External changes
        /// of any type other than Damage are ignored.
        /// </summary>
        public void Initialize(HealthComponent healthComponent)
        {
            _health = healthComponent;
            _health.Health.OnHealthModified += AddImapact;
            _health.Health.OnHealthExternallyModified += (type, amount, health) =>
            {
                if (type == ExternalHealthModificationType.Damage)
                {
                    AddImapact(amount, health);
                }
            };
            _projectileImpactParent = transform;
        }

        void Update()
        {
            // The timer counts up by frame time and resets only when an impact spawns, so a hit
            // that arrives before ProjectileImpactMinDelay has passed since creation spawns
            // nothing.
            _timeSinceLast += Time.deltaTime;
        }

        private void AddImapact(int damage, global::Combat.Health health)
        {
            // Zero or negative amounts never spawn an impact.
            if (damage > 0)
            {
                if (_timeSinceLast > CombatSettings.ProjectileImpactMinDelay)
                {
                    GameObject newImpact = Instantiate(CombatPrefabContainer.Instance.ProjectileImpact);
                    newImpact.transform.parent = _projectileImpactParent;
                    newImpact.transform.localPosition = GetNewTargetPosition();
                    _timeSinceLast = 0;
                }
            }
        }

        private Vector3 GetNewTargetPosition()
        {
            // Next's upper bound is exclusive, so the angle ranges from 0 to 359.
            var randomAngle = _random.Next(0, 360);
            var normalizedVector2 = Vector2.one;
            normalizedVector2 = normalizedVector2.Rotate(randomAngle);
            normalizedVector2 *= CombatSettings.ProjectileImpactOffset;
            Vector3 vector3 = normalizedVector2;
            // The impact's local z is taken from _z, which stays at its default of 0 in this code.
            vector3.z = _z;
            return vector3;
        }
    }
}
