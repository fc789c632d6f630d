/*
 * Replay speed multipliers: 1x, 2x and 4x.
 */
using UnityEngine;

public enum ReplaySpeed
{
	X1,
	X2,
	X4
}
