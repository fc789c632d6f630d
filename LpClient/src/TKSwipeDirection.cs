/*
 * Swipe direction bit flags; Down is 1 << 4 (16), so All equals 23.
 */
using UnityEngine;
using System;

[Flags]
public enum TKSwipeDirection
{
	Left		= 1 << 0,
	Right		= 1 << 1,
	Up			= 1 << 2,
	Down		= 1 << 4,
	Horizontal	= (Left | Right),
	Vertical	= (Up | Down),
	All			= (Left | Right | Up | Down),
}
