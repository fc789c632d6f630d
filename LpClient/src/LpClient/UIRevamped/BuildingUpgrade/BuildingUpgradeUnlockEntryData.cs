/*
 * Holds one building unlock entry: the building type and how many more can be built.
 */
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.BuildingUpgrade
{
	public class BuildingUpgradeUnlockEntryData
	{
		public BuildingType Type;
		public int Amount;
	}
}
