/*
 * Declares an empty component that has no members of its own.
 */
using UnityEngine;

namespace LpClient.Metrics.Attack
{
	public class BuildingMetrics : MonoBehaviour
	{
	}
}
