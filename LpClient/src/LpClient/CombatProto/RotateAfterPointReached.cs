/*
 * Waits until this object reaches a first target on the same ray from the origin as
 * InitialPosition. It then stops its Rigidbody2D and orbits the world origin every frame, in the
 * direction that turns toward TargetPoint. Setting TargetPoint computes both the first target and
 * the direction from InitialPosition, so InitialPosition must be set first. Until TargetPoint is
 * set, Update does nothing.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class RotateAfterPointReached : MonoBehaviour
    {
        private Vector2 _targetPoint;
        private Vector2? _firstTarget = null;
        private bool _isFirstTargetReached;

        public float MinDistanceToTarget = 0.1f;
        public float RotateSpeed = 1f;

        private bool _doRotateClockwise = true;

        public Vector2 TargetPoint
        {
            get { return _targetPoint; }
            set
            {
                _targetPoint = value;
                solveFirstTarget();
                solveRotateClockwise();
            }
        }

        public Vector2 InitialPosition { get; set; }
        // Update is called once per frame
        private void Update()
        {
            if (_isFirstTargetReached)
            {
                rotate();
            }
            else if (_firstTarget != null)
            {
                var firstTarget = (Vector2) _firstTarget;
                // Compares x and y only; MinDistanceToTarget sets how close counts as reached.
                if (Vector2.Distance(transform.position, firstTarget) < MinDistanceToTarget)
                {
                    _isFirstTargetReached = true;
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
            }
        }

        private void rotate()
        {
            if (_doRotateClockwise)
            {
                // The angle is in degrees, so RotateSpeed is degrees per second. Vector3.back
                // turns clockwise as seen with x to the right and y up.
                transform.RotateAround(Vector3.zero, Vector3.back, Time.deltaTime * RotateSpeed);
            }
            else
            {
                transform.RotateAround(Vector3.zero, Vector3.forward, Time.deltaTime * RotateSpeed);
            }
        }

        private void solveFirstTarget()
        {
            // A point along InitialPosition's direction at TargetPoint's distance from the origin;
            // for example, an initial position of (3, 4) and a target of length 10 give (6, 8).
            _firstTarget = InitialPosition.normalized*TargetPoint.magnitude;
        }

        /// <summary>
        /// Picks the rotation direction from the sign of the cross product of the initial position and the target point.
        /// </summary>
        private void solveRotateClockwise()
        {
            // z is x1*y2 - y1*x2. For example, initial (1, 0) and target (0, -1) give -1, so the
            // turn is clockwise; a collinear target gives 0 and turns counterclockwise.
            if (Vector3.Cross(InitialPosition, TargetPoint).z < 0)
            {
                _doRotateClockwise = true;
            }
            else
            {
                _doRotateClockwise = false;
            }
        }
    }
}
