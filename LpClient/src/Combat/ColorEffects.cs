/*
 * Combat color effects, numbered from None (0) to Command (5).
 */
namespace Combat
{
	public enum ColorEffects
	{
		Command = 5,
		BlackHole = 4,
		Corroder = 3,
		Overcharge = 2,
		ExplosiveRounds = 1,
		None = 0
	}
}
