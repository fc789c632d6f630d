/*
 * Common base for view states. Chained constructors store the own building and player managers,
 * and optionally the squad button manager, the unit-trained manager and the asteroid ring
 * generator. Helpers show squad buttons for the player's portals, look up the attack cost for the
 * player level, reject an attack with a toast when no units are trained, and log gem and resource
 * spending as metrics. Subclasses implement Initialize and StartAttack. FinalizeInitialization
 * calls onDone at once unless overridden, and EndView does nothing by default.
 */
using System;
using Common;
using Common.Constants;
using Common.Enum;
using CommonData.EntityCommons;
using LpClient.BuildingSystem;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.NewInputSystem;
using LpClient.Player;
using LpClient.Utility;
using LpClient.Utility.Generic;
using CommonData.TypeEnums;

namespace LpClient.ViewState
{
	public abstract class ViewStateBase
	{
		protected OwnBuildingManager OwnBuildingManager;
		protected OwnPlayerManager OwnPlayerManager;
		protected AsteroidRingGenerator AsteroidRingGenerator;

		public abstract void Initialize();

		protected ViewStateBase(OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager)
		{
			OwnBuildingManager = ownBuildingManager;
			OwnPlayerManager = ownPlayerManager;
		}

		/// <summary>
		/// Set only by the four- and five-argument constructors. ShowSquadButtons and CheckUnits
		/// need them, so a subclass using those helpers must call a longer constructor.
		/// </summary>
		private readonly UnitTrainedManager _unitTrainedManager;
		private readonly ViewSquadButtonManager _viewSquadButtonManager;

		protected ViewStateBase(OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager, ViewSquadButtonManager viewSquadButtonManager, UnitTrainedManager unitTrainedManager)
			: this(ownBuildingManager, ownPlayerManager)
		{
			_unitTrainedManager = unitTrainedManager;
			_viewSquadButtonManager = viewSquadButtonManager;
		}

		protected ViewStateBase(OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager, ViewSquadButtonManager viewSquadButtonManager, UnitTrainedManager unitTrainedManager, AsteroidRingGenerator asteroidRingGenerator) : this(ownBuildingManager, ownPlayerManager, viewSquadButtonManager, unitTrainedManager)
		{
			AsteroidRingGenerator = asteroidRingGenerator;
		}

		protected void ShowSquadButtons()
		{
			var portals = OwnBuildingManager.GetPortals();
			// Passes every portal the building manager returns. The button manager sorts them and
			// replaces any existing row.
			_viewSquadButtonManager.Show(portals, _unitTrainedManager);
		}

		protected int AttackCost
		{
			get
			{
				var combatConstant = Conf.Instance.CombatConstant;
				// The player level is used directly as the lookup key, so a level with no entry in
				// the table fails here.
				var cost = combatConstant.AttackCostForPlayerLevel[OwnPlayer.Level];
				return cost;
			}
		}

		protected bool CheckUnits()
		{
			// Returns false after showing a toast, so callers only need to stop when this fails.
			if (!_unitTrainedManager.HasTrainedUnits)
			{
				SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.NoUnitToAttack);
				return false;
			}
			return true;
		}

		public virtual void FinalizeInitialization(Action onDone)
		{
			// Calls the callback synchronously. An override can delay it until its own setup
			// finishes.
			onDone();
		}

		public abstract void StartAttack(Action onAttackStartDecided);

		public virtual void EndView()
		{
		}

		public BuildingCommon[] Buildings { get; protected set; }

		public PlayerCommon Player { get; protected set; }

		/// <summary>
		/// Only positive amounts are logged. Example with name "raid", 5 gems and 100 credit: it
		/// logs "gemUsage:raid:" plus the attack type name with 5, "resourceUsage:raid:gem" with 5,
		/// and "resourceUsage:raid:credit" with 100.
		/// </summary>
		protected void RecordMetrics(string metricName, int gems, ResourceGroupCommon cost, AttackType attackType)
		{
			if (gems > 0)
			{
				MetricsWrapper.LogMetrics("gemUsage:" + metricName + ":" + attackType, gems);
				MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":gem", gems);
			}
			if (cost.Credit > 0)
			{
				MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":credit", cost.Credit);
			}
			if (cost.Plastic > 0)
			{
				MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":plastic", cost.Plastic);
			}
			if (cost.Alloy > 0)
			{
				MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":alloy", cost.Alloy);
			}
			if (cost.Exo > 0)
			{
				MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":exo", cost.Exo);
			}
		}
	}
}
