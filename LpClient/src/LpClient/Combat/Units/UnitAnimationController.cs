/*
 * Drives the unit sprite's Animator from its parent UnitComponent. Start wires the parent's shoot
 * and health components, so that each shot sets the attack trigger and zero health spawns the
 * death prefab at this position. Each frame, but only while the game state is Attack, direction
 * and speed come either from a forced target position or from the unit's own direction and speed.
 * They are then turned into the Animator's speed and facing parameters.
 */
using LpClient.BuildingSystem.Building;
using LpClient.Combat.Health;
using LpClient.Combat.Shoot;
using LpClient.Combat.Units.Unit;
using LpClient.GameState;
using BuildingSpriteAnimation = LpClient.BuildingSystem.Building.BuildingSpriteAnimation;
using UnityEngine;

namespace LpClient.Combat.Units
{
    public class UnitAnimationController : MonoBehaviour
    {
        public Vector2? ForcedTargetPosition;
        public float ForcedSpeed;

        public float angle;
        public int Facing
        {
            get
            {
                return _facing;
            }
            set
            {
                _facing = value;
            }
        }

        public bool attacking = false;
        public Transform deathAnimPrefab;

        private int _facing;
        private UnitComponent _unit;
        private HealthComponent _health;
        private ShootComponent _shoot;

        public float speed;
        public float offsetAngle = 45;
        private Animator _animator;

        private void Start()
        {
            // Expects to sit on a direct child of the UnitComponent object, and the casts below
            // need the views to be the concrete HealthComponent and ShootComponent.
            _unit = transform.parent.GetComponent<UnitComponent>();
            _health = (HealthComponent)_unit.GetHealthView();
            _shoot = (ShootComponent)_unit.GetShootView();
            _shoot.OnAfterShot += PlayAnimation;
            _animator = GetComponent<Animator>();
            _health.OnHealthZero += HandleOnHealthZero;
        }

        private void HandleOnHealthZero(Transform unitTransform)
        {
            Instantiate(deathAnimPrefab, transform.position, Quaternion.identity);
        }

        public void ForceDirection(Vector2 forcedTargetPosition, float forcedSpeed)
        {
            ForcedSpeed = forcedSpeed;
            // While this is non-null, CalculateStateParams ignores the unit's own direction and
            // speed; StopForcingDirection clears it.
            ForcedTargetPosition = forcedTargetPosition;
        }

        public void StopForcingDirection()
        {
            ForcedTargetPosition = null;
        }

        public void StartAnimation()
        {
            if (_animator != null && !_animator.enabled)
            {
                _animator.enabled = true;
            }
        }

        public void StopAnimation()
        {
            if (_animator != null && _animator.enabled)
            {
                _animator.enabled = false;
            }
        }

        private void PlayAnimation()
        {
            _animator.SetTrigger("attack");
        }

        private void Update()
        {
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Attack)
            {
                CalculateStateParams();
                ApplyStateParams();
            }
        }

        private void CalculateStateParams()
        {
            Vector3 direction;

            if (ForcedTargetPosition != null)
            {
                // Points from the current position to the target. For example, at (2,0) with
                // target (0,0) the direction is (-1,0); at the target itself the difference is
                // zero and normalized gives a zero vector.
                direction = (ForcedTargetPosition.Value - (Vector2)transform.position).normalized;
                speed = ForcedSpeed;
            }
            else
            {
                direction = _unit.CurrentDirection;
                speed = _unit.Speed;
            }

            // Stored in the public angle field; the Animator only receives speed and facing.
            angle = GetAngle360(Vector3.right, direction);

            Facing = BuildingSpriteAnimation.SpriteAnimNMirrorDirection.CalculateFacing(direction);
        }

        private void ApplyStateParams()
        {
            if (_animator != null)
            {
                _animator.SetFloat("speed", speed);
                // Facing is divided by 16 so the Animator receives a fraction, e.g. facing 4
                // becomes 0.25.
                _animator.SetFloat("facing", Facing / 16f);
            }
        }

        private float GetAngle180(Vector3 vector1, Vector3 vector2)
        {
            float angle = Vector3.Angle(vector1, vector2);
            // Vector3.Angle is unsigned (0..180), so the z of the cross product supplies the side:
            // positive counterclockwise, negative clockwise. Mathf.Sign returns 1 for 0, so
            // opposite vectors give +180.
            float sign = Mathf.Sign(Vector3.Cross(vector1, vector2).z);
            return sign * angle;
        }

        private float GetAngle360(Vector3 vector1, Vector3 vector2)
        {
            float angle180 = GetAngle180(vector1, vector2);
            // Maps -180..180 to 0..360; e.g. direction (0,-1) against right gives -90, which is
            // returned as 270.
            return angle180 < 0 ? angle180 + 360 : angle180;
        }
    }
}
