/*
 * Plain per-type values that UnitTrainDisplayer.UpdateDetails fills in and
 * UnitTrainEntry.DisplayData turns into labels and button states.
 */
using Common.Constants;
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.UnitTrain
{
	public class UnitTrainEntryData
	{
		public UnitType Type;
		public int Count;
		public int Total;
		public bool UnderLimit;
		public bool Unlocked;
		public ResourceGroupConstant Cost;
		public int TrainTimeSeconds;
		public int PlanetLevelRequired;
		public string Name;
	}
}
