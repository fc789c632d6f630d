/*
 * What occupies a combat grid cell, including a unit's destination.
 */
namespace Combat
{
	public enum GridState
	{
		Free, Building, WalkableBuilding, Unit, UnitDestination
	}
}
