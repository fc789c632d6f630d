using LpClient.Combat.DebugAndTest;
using UnityEngine;

namespace LpClient.Combat
{
    /// <summary>
    /// Draws a circle with line renderer attached
    /// </summary>
    public class DrawCircle : MonoBehaviour
    {
        /// <summary>
        /// Starting point
        /// </summary>
        private float _curAngle = 0;
        /// <summary>
        /// How many degrees per segment
        /// </summary>
        public float degreesPerSegment;
        private LineRenderer _LRend;
        /// <summary>
        /// Radial scale
        /// </summary>
        public float radialScale;

        private void Awake()
        {
            // Point count is 360 / degreesPerSegment + 1, so the last point lands on the first and
            // closes the loop. For example, 10 degrees gives 37 points. degreesPerSegment must not
            // be zero.
            _LRend = GetComponent<LineRenderer>();
            //set how many points the circle has
            _LRend.SetVertexCount((int)((360 / degreesPerSegment) + 1));
        }

        /// <summary>
        /// Trigonometry to create points and set positions
        /// </summary>
        private void CreatePoints()
        {
            //for each point in the circle
            for (int i = 0; i < (int)((360 / degreesPerSegment) + 1); i++)
            {
                //x equals the sin of the angle in radians
                float x = Mathf.Sin(Mathf.Deg2Rad * _curAngle);
                //y equals the cos of the angle in radians
                float y = Mathf.Cos(Mathf.Deg2Rad * _curAngle);
                //set the position of each line at index i
                _LRend.SetPosition(i, new Vector3(x, y, 0) * radialScale);
                //increase curAngle by the degreesPerSegment
                _curAngle += degreesPerSegment;
            }
        }

        /// <summary>
        /// Points are rebuilt every physics step, so a change to radialScale shows without
        /// re-enabling the component.
        /// </summary>
        private void FixedUpdate()
        {
            CreatePoints();
        }
    }
}
