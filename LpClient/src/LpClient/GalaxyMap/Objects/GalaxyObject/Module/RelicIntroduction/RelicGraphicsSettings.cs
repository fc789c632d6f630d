/*
 * Holds a relic's original layer, scale and position, next to a second scale and position for the
 * screen center.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction
{
	public struct RelicGraphicsSettings
	{
		public int OriginalLayer;
		public Vector3 OriginalScale;
		public Vector3 OriginalPosition;
		public Vector3 CenterScreenScale;
		public Vector3 CenterScreenPosition;
	}
}
