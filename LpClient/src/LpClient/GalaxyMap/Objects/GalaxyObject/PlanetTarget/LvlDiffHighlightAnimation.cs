/*
 * Holds an array of planet target animation layers, with no behaviour of its own.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget
{
	public class LvlDiffHighlightAnimation : MonoBehaviour
	{
		public PlanetTargetAnimationLayer[] PlanetTargetAnimationLayers;
	}
}
