/*
 * Reasons an attack result came about, such as units destroyed, a retreat or time running out.
 */
namespace Combat
{
	public enum AttackResultCause
	{
		MainDestroyed,
		UnitsDestroyed,
		Retreated,
		TimeOver,
		AttackStopped,
		Cancelled
	}
}
