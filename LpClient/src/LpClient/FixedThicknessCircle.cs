/*
 * Draws a circle of the given radius in the object's local space on the attached LineRenderer,
 * placing Segments + 1 points so the last point repeats the first and closes the loop.
 */
using UnityEngine;

namespace LpClient
{
	[RequireComponent(typeof(LineRenderer))]
	public class FixedThicknessCircle : MonoBehaviour
	{
		public int Segments;
		public float Radius;

		LineRenderer _line;

		void Start()
		{
			_line                       = gameObject.GetComponent<LineRenderer>();
			_line.SetVertexCount (Segments + 1);
			_line.useWorldSpace         = false;
			CreatePoints ();
		}

		void CreatePoints ()
		{
			float x;
			float y;
			float z = 0f;

			float angle = 0f;

			for (int i = 0; i < (Segments + 1); i++)
			{
				// Sine for x and cosine for y starts the circle at the top (0, 1) and runs
				// clockwise.
				x = Mathf.Sin (Mathf.Deg2Rad * angle);
				y = Mathf.Cos (Mathf.Deg2Rad * angle);

				_line.SetPosition (i,new Vector3(x,y,z) * Radius);

				// Step in degrees; with Segments = 4 the points fall at 0, 90, 180, 270 and 360.
				angle += (360f / Segments);
			}
		}
	}
}
