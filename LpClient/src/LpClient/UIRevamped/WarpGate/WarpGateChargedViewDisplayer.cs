/*
 * Holds the charged warp gate view. WarpGateInfoDisplayer only toggles its game object, and its
 * OnEnable does nothing.
 */
using UnityEngine;

namespace LpClient.UIRevamped.WarpGate
{
	public class WarpGateChargedViewDisplayer : MonoBehaviour
	{
		private void OnEnable()
		{
		}
	}
}
