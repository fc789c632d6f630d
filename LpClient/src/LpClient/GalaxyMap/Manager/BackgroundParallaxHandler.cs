/*
 * Gives the background depth by parallax. Each frame HandlingCamera is shifted by BaseCamera's
 * movement since Awake times ParallaxRate, in x and y only. Each mesh's texture offset scrolls by
 * that same movement times the mesh's own rate, scaled by the texture tiling.
 */
using System;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager
{
	public class BackgroundParallaxHandler : MonoBehaviour
	{
		public Camera BaseCamera;
		public Camera HandlingCamera;
		public float ParallaxRate;

		[Serializable]
		public class BackgroundMesh
		{
			public MeshRenderer Mesh;
			public float ParallaxRate;
		}

		public BackgroundMesh[] Meshes;

		private Vector3 _baseCameraOrigin;
		private Vector3 _handlingCameraOrigin;

		private void Awake()
		{
			if (BaseCamera == null)
			{
				// Falls back to the main camera when none is assigned in the inspector.
				BaseCamera = Camera.main;
			}

			// Rest positions are captured once here; Update measures all movement from them.
			_baseCameraOrigin = BaseCamera.transform.localPosition;
			_handlingCameraOrigin = HandlingCamera.transform.localPosition;
		}

		private void Update()
		{
			var delta = BaseCamera.transform.localPosition - _baseCameraOrigin;
			var applyDelta = delta * ParallaxRate;
			applyDelta.z = 0;
			//Pos
			HandlingCamera.transform.localPosition = _handlingCameraOrigin + applyDelta;

			foreach (var mesh in Meshes)
			{
				var movement = (Vector2) ((BaseCamera.transform.localPosition - _baseCameraOrigin) * mesh.ParallaxRate);
				var scale = mesh.Mesh.material.mainTextureScale;
				// Scaling by the tiling keeps scrolling in step with the repeats: a movement of
				// 0.1 on a texture tiled 2 times becomes an offset of 0.2.
				movement.x *= scale.x;
				movement.y *= scale.y;
				mesh.Mesh.material.mainTextureOffset = movement;
			}
		}
	}
}
