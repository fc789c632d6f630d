/*
 * Turns a child model about the z axis so it faces along the line from the projectile's launch
 * point to its ProjectileComponent's target, recomputing every frame. The ProjectileComponent is
 * read from the direct parent, and its TargetPosition should be set by the time Start runs.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Projectile
{
    public class Projectile3DModelDirection : MonoBehaviour
    {
        public GameObject Rotate;
        private Vector2 _startPosition;
        private ProjectileComponent _projectile;
       
        void Start()
        {
            _projectile = transform.parent.GetComponent<ProjectileComponent>();
            // The launch point is fixed here, so the facing changes only when TargetPosition
            // changes, not as the projectile moves.
            _startPosition = transform.position;
            UpdateFacing();
        }

        void Update()
        {
            UpdateFacing();
        }

        private void UpdateFacing()
        {
            Vector2 dir = FindDirection();
            SetDirection(dir);
        }

        protected void SetDirection(Vector2 direction)
        {
            // The angle is measured against (-1, 0) and negated before it is used as the z
            // rotation.
            float angle = -MathUtilsClient.GetAngle360(direction, new Vector2(-1, 0));

            Rotate.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }

        protected Vector2 FindDirection()
        {
            // If the target equals the launch point, normalizing gives a zero vector.
            Vector2 dir = (_projectile.TargetPosition - _startPosition).normalized;

            return dir;
        }
    }
}
