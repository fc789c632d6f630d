/*
 * Draws a circle outline in the XY plane with a LineRenderer that is added on first use; setting
 * Radius rebuilds the points each time. Color, Width and OrderInLayer are applied only when the
 * renderer is created, so later changes to them do not affect an existing circle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient
{
    public class CircleLineRenderer : MonoBehaviour
    {
        public Color Color;
        public float Width = 0.1f;
        /// <summary>
        /// Segments per unit of radius.
        /// </summary>
        public float Granularity = 100;
        public int OrderInLayer;

        LineRenderer _renderer;

        float _radius;


        public float Radius {
            get {
                return _radius;
            }
            set {
                _radius = value;
                RenderCircle();
            }
        }

        void RenderCircle() {
            if ( _renderer == null ) {
                _renderer = gameObject.AddComponent<LineRenderer>();
                _renderer.material = new Material( Shader.Find( "Particles/Additive" ) );
                _renderer.SetColors( Color, Color );
                _renderer.SetWidth( Width, Width );
                _renderer.sortingOrder = OrderInLayer;
            }

            List<Vector3> points = new List<Vector3>();

            // The segment count grows with the radius: radius 2 with Granularity 100 gives 200
            // segments and 201 points, the last landing on the first to close the loop. A radius
            // under 1/Granularity truncates to zero segments, and the angle step then divides by
            // zero.
            int verticeNb = (int)(_radius * Granularity);

            _renderer.SetVertexCount( verticeNb + 1 );

            for ( int i = 0 ; i < verticeNb + 1 ; i++ ) {
                float angle = i * Mathf.PI * 2 / verticeNb;
                float x = _radius * Mathf.Cos( angle );
                float y = _radius * Mathf.Sin( angle );


                points.Add( new Vector3( x, y, 0 ) );
            }
            _renderer.SetPositions( points.ToArray() );
        }
    }
}
