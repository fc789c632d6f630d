/*
 * Creates a building view from the given building data.
 */
using CommonData.EntityCommons;

namespace Combat
{
	public interface IAttackBuildingManagerView
	{
		IBuildingView CreateBuilding(BuildingCommon buildingCommon);
	}
}
