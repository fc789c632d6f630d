/*
 * Copies point1 and point2 into positions 0 and 1 of this object's LineRenderer every frame, so
 * other scripts such as Linking only need to set the points.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class DrawLine : MonoBehaviour
    {
        private LineRenderer _lineRenderer;

        public Vector2 point1;
        public Vector2 point2;

        // Use this for initialization
        private void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
        }

        // Update is called once per frame
        private void Update()
        {
            _lineRenderer.SetPosition(0, point1);
            _lineRenderer.SetPosition(1, point2);
        }
    }
}
