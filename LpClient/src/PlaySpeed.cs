public enum PlaySpeed
{
	/// <summary>
	/// These are ordinals, not multipliers: X2 is 1, and there is no X4.
	/// </summary>
	X1,
	X2,
}
