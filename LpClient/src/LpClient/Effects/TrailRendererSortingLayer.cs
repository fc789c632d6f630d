/*
 * Applies SortingLayer as the sortingOrder of the object's Renderer, once at Start.
 */
using UnityEngine;

namespace LpClient.Effects
{
	public class TrailRendererSortingLayer : MonoBehaviour
	{
		public int SortingLayer;

		private void Start()
		{
			GetComponent<TrailRenderer>().GetComponent<Renderer>().sortingOrder = SortingLayer;
		}
	}
}
