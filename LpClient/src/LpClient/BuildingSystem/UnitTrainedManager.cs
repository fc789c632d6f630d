/*
 * Keeps the client's view of units in training and trained units, grouped per portal building id
 * in a lazily created singleton. Server data seeds it once through
 * InitializeTrainedUnitsFromServer. Later calls add, clear, speed up or remove units, and Update
 * advances every portal. Queries return counts, lists, filling amounts and timing, and
 * SolveTrainingData turns a portal's queue into a timeline of capacity fractions for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.ViewState;

namespace LpClient.BuildingSystem
{
	public class UnitTrainedManager
	{
		class Portals
		{
			readonly Dictionary<Guid, PortalUnits> _portalUnits = new Dictionary<Guid, PortalUnits>();

			public IEnumerable<PortalUnits> Values
			{
				get { return _portalUnits.Values; }
			}
				
			/// <summary>
			/// Looking up an unknown id adds an empty PortalUnits, so every method here, queries
			/// included, creates an entry for any id it is given rather than failing on a missing
			/// portal.
			/// </summary>
			public PortalUnits this[Guid id]
			{
				get {
					if (!_portalUnits.ContainsKey(id)) {						
						_portalUnits.Add(id, new PortalUnits());
					}
					return _portalUnits[id];
				}
			}
		}

		#region Instance

		private static UnitTrainedManager _instance;

		private readonly Portals _portalUnits = new Portals();

		/// <summary>
		/// Set after the first server seed; later calls to InitializeTrainedUnitsFromServer are
		/// ignored.
		/// </summary>
		private bool _inInitialized;

		public static UnitTrainedManager Instance
		{
			get
			{
				if(_instance == null)
				{
					InitializeInstance();
				}
				return _instance;
			}
		}
		#endregion

		public bool HasTrainedUnits
		{
			get
			{
				return _portalUnits.Values.Any(portal => portal.GetTrainedUnits().Count > 0);
			}
		}

		public void RegisterTrainingChangeListener(Guid portalId, Action listener)
		{
			_portalUnits[portalId].RegisterTrainingChangeListener(listener);
		}

		public void UnRegisterTrainingChangeListener(Guid portalId, Action listener)
		{
			_portalUnits[portalId].UnRegisterTrainingChangeListener(listener);
		}

		public void RegisterTrainedChangeListener(Guid portalId, Action listener)
		{
			_portalUnits[portalId].RegisterTrainedChangeListener(listener);
		}
			
		public void UnRegisterTrainedChangeListener(Guid portalId, Action listener)
		{
			_portalUnits[portalId].UnRegisterTrainedChangeListener(listener);
		}

		public void Update()
		{
			foreach (var portal in _portalUnits.Values) {
				portal.Update ();
			}
		}
			
		#region Adding/modifying

		public void InitializeTrainedUnitsFromServer(BuildingCommon[] buildings, UnitCommon[] units)
		{
			if (!_inInitialized) {
				foreach (BuildingCommon building in buildings) {
					if (building.Type == (int)BuildingType.Barracks) {
						// Barracks are cleared first so each has an entry even when empty. Units
						// are then bucketed by their DropshipId, which need not be one of these
						// buildings.
						_portalUnits [building.Id].Clear ();
					}
				}
				if (units != null) {
					foreach (UnitCommon unit in units) {
						_portalUnits [unit.DropshipId].Add (unit);
					}
				}
				_inInitialized = true;
			}
		}

		public void AddTrainingUnit(UnitCommon unit)
		{			
			_portalUnits[unit.DropshipId].Add(unit);
		}

		public void ClearUnits(Guid buildingId)
		{
			// The refund is computed before clearing, since it reads the units about to be
			// removed.
			RefundClearedUnits(_portalUnits[buildingId].GetAllUnits());
			_portalUnits[buildingId].Clear();
		}

		void RefundClearedUnits(List<UnitCommon> cancelingUnits)
		{
			var toRefund = new ResourceGroupCommon();
			foreach (UnitCommon unit in cancelingUnits) {
				UnitConstant unitData = Conf.Instance.GetUnitConstant(unit.Type);
				// Each unit returns the cost at index BuildTimeLevel of its build cost table,
				// summed into one group before a single GainResource call.
				toRefund += unitData.BuildCost [unit.BuildTimeLevel];
			}
			ClientCache.OwnPlayer.GainResource (toRefund);
		}

		public void SpeedupTrainingUnits(Guid buildingId)
		{
			_portalUnits[buildingId].Speedup();
		}

		#endregion

		#region Retrieving

		int GetTrainingUnitsCount(Guid buildingId)
		{
			return _portalUnits[buildingId].GetTrainingUnits().Count;
		}
			
		public int GetTrainedUnitsCount(Guid buildingId, UnitType type)
		{
			return _portalUnits[buildingId].GetTrainedUnits().Count(u => u.Type == (int) type);
		}

		int GetTrainingUnitsCount(Guid buildingId, UnitType type)
		{
			return _portalUnits[buildingId].GetTrainingUnits().Count(u => u.Type == (int) type);
		}
			
		public List<UnitCommon> GetTrainingUnits(Guid buildingId)
		{
			return _portalUnits[buildingId].GetTrainingUnits();
		}

		public List<UnitCommon> GetTrainedUnits(Guid buildingId)
		{
			return _portalUnits[buildingId].GetTrainedUnits();
		}

		public bool IsTraining(Guid buildingId)
		{
			return GetTrainingUnitsCount(buildingId) > 0;
		}

		public List<UnitCommon> GetAllTrainingUnits()
		{
			var result = new List<UnitCommon>();
			foreach (var portal in _portalUnits.Values) {
				result.AddRange (portal.GetTrainingUnits());
			}

			return result;
		}

		public List<UnitCommon> GetUnitsInPortal(Guid buildingId)
		{
			return _portalUnits[buildingId].GetAllUnits();
		}

		public void RemoveDeadUnits(UnitCommon[] units)
		{
			foreach (var unit in units) {
				_portalUnits[unit.DropshipId].RemoveTrained(unit.Id);
			}
		}

		public int GetTotalCount(UnitType type, Guid buildingId)
		{
			return GetTrainingUnitsCount(buildingId, type) + GetTrainedUnitsCount(buildingId, type);
		}

		public DateTime GetLastCompleteTime(Guid buildingId)
		{
			return _portalUnits[buildingId].GetLastCompleteTime();
		}
			
		public ViewSquadTrainingData SolveTrainingData(
			Guid portalId,
			int portalLevel,
			DateTime lastUpdateTime,
			bool isConstructing)
		{			
			// Pulses map seconds from now to the filled fraction of capacity, starting with the
			// trained units at key 0.
			int filledCapacity = GetFillingAmount (GetTrainedUnits (portalId));
			float secondsToCompleteLastUnit = 0;
			const int buildingType = (int)BuildingType.Barracks;
			var constant = Conf.Instance.GetBuildingConstant((BuildingType)buildingType);
			// Capacity always comes from the Barracks constant at portalLevel, whatever the
			// building.
			int totalCapacity = constant.Capacity [portalLevel];
			var trainingUnits = GetTrainingUnits(portalId).OrderBy (unit => unit.BuildTimeStamp).ToArray();
			var pulses = new Dictionary<float, float>{{secondsToCompleteLastUnit, (float)filledCapacity/ (float)totalCapacity}};

			if (trainingUnits.Any ())
			{
				var firstUnit = trainingUnits [0];
				float timePassed = (float)(ServerTime.UtcNow - firstUnit.BuildTimeStamp).TotalSeconds;
				UnitConstant unitConstant = Conf.Instance.GetUnitConstant (firstUnit.Type);
				int buildTime = unitConstant.BuildTime [firstUnit.Level];
				int unitFillingAmount = unitConstant.SlotFillAmount;
				// Worked example: 4 of 20 slots are filled, and the oldest unit started 30 s ago
				// with a 60 s build and a fill of 2. Progress is 30/60*(2/20)=0.05, so pulses[0]
				// becomes 0.25 and the clock starts at -30. The loop then adds 60 s for that unit,
				// giving pulses[30]=0.3, and a second unit of 40 s with fill 2 gives
				// pulses[70]=0.4.
				float fillingAmountProgress = timePassed / buildTime * ((float)unitFillingAmount / totalCapacity);
				secondsToCompleteLastUnit -= timePassed;
				pulses[0] = pulses[0] + fillingAmountProgress;
			}
			foreach (var unit in trainingUnits)
			{
				secondsToCompleteLastUnit += Conf.Instance.GetUnitConstant (unit.Type).BuildTime[unit.Level];

				filledCapacity += GetFillingAmount(unit.Type);
				pulses.Add(secondsToCompleteLastUnit, (float)filledCapacity/ (float)totalCapacity);
			}
			// Counts all units in the portal, training and trained, so a portal holding only
			// queued units is not empty.
			bool isEmpty = GetFillingAmount (portalId) == 0;
			float upgradeRemaining = 0;
			if (isConstructing)
			{
				// Remaining seconds of the upgrade: lastUpdateTime plus UpgradeTime at portalLevel
				// minus server now, which turns negative once that moment has passed.
				upgradeRemaining = (float)((lastUpdateTime + TimeSpan.FromSeconds((double)constant.UpgradeTime[portalLevel]) - ServerTime.UtcNow).TotalSeconds);
			}
			return new ViewSquadTrainingData(pulses, isEmpty, upgradeRemaining);
		}

		public float GetTrainingTimeLeft(Guid buildingId)
		{
			return _portalUnits[buildingId].GetTrainingTimeLeftSeconds();
		}

		public float GetTotalTrainingTime(Guid buildingId)
		{
			return _portalUnits[buildingId].GetTotalTrainingTimeSeconds();
		}

		public int GetFillingAmount(Guid buildingId){
			return GetFillingAmount(GetUnitsInPortal(buildingId));
		}

		private int GetFillingAmount(IEnumerable<UnitCommon> units){
			// Sum of SlotFillAmount per unit, looked up from each unit's type constant.
			return units.Sum(unit => GetFillingAmount(unit.Type));
		}

		private int GetFillingAmount(int typeInt){
			return GetFillingAmount ((UnitType)typeInt);
		}

		private int GetFillingAmount(UnitType type){
			var unitConstant = Conf.Instance.GetUnitConstant (type);

			return unitConstant.SlotFillAmount;
		}

		#endregion

		public static void InitializeInstance()
		{
			// Replaces any existing instance, dropping all portal data and the initialized flag.
			_instance = new UnitTrainedManager();
		}
	}
}
