/*
 * Each frame, outlines this object's BoxCollider2D with its child LineRenderers, one per edge. At
 * Start, the object is first moved one unit toward negative z.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class DrawColliders : MonoBehaviour
    {
        private BoxCollider2D _collider;
        private LineRenderer[] _lineRenderers;

        // Use this for initialization
        private void Start()
        {
            _collider = GetComponent<BoxCollider2D>();
            _lineRenderers = GetComponentsInChildren<LineRenderer>();

            Vector3 pos = transform.position - Vector3.forward;
            // Make sure the pos is in front of the cubes.
            transform.position = pos;
        }

        // Update is called once per frame
        private void Update()
        {
            // Corners run top-right, bottom-right, bottom-left, top-left, built from the
            // collider's offset and half its size. For example, offset (0, 0) and size (2, 4) give
            // (1, 2), (1, -2), (-1, -2) and (-1, 2). These are the collider's own values, with no
            // transform applied.
            Vector2[] pointsInWorldSpace = new[] { _collider.offset + _collider.size / 2, _collider.offset + new Vector2(_collider.size.x / 2, -_collider.size.y / 2), _collider.offset - _collider.size / 2, _collider.offset - new Vector2(_collider.size.x / 2, -_collider.size.y / 2)};
            // Line i runs from corner i to corner i+1, and the fourth wraps back to corner 0, so
            // four line renderers are expected.
            for (int i = 0; i < _lineRenderers.Length; i++)
            {
                _lineRenderers[i].SetPosition(0, pointsInWorldSpace[i]);

                if (i == pointsInWorldSpace.Length - 1)
                {
                    _lineRenderers[i].SetPosition(1, pointsInWorldSpace[0]);
                }
                else
                {
                    _lineRenderers[i].SetPosition(1, pointsInWorldSpace[i + 1]);
                }
            }
        }
    }
}
