/*
 * Turns unit training and upgrade events into server requests and metrics. OnEnable and OnDisable
 * add and remove one HandleEvent overload per event type, so the handlers run only while the
 * component is enabled. Each handler first acknowledges the event with CallBack(true) and then
 * sends a request through MessageHandler. The create, clear and speed-up handlers log metrics
 * right after sending, while the upgrade handlers log inside the request's callback. The static
 * Record helpers build colon-separated metric names and pass them to MetricsWrapper.
 */
using System;
using System.Linq;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat.Network.Requests.Unit;
using LpClient.GameEvents.InheritedGameEvents.UnitEvents;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class UnitManagementSubscriber : MonoBehaviour
    {
        void OnEnable()
        {
            Events.AddListener<UnitCreateEvent>(HandleEvent);
            Events.AddListener<UnitCreateUseGemEvent>(HandleEvent);
            Events.AddListener<UnitClearEvent>(HandleEvent);
			Events.AddListener<UnitSpeedUpEvent>(HandleEvent);
			Events.AddListener<UnitUpgradeEvent>(HandleEvent);
			Events.AddListener<UnitUpgradeSpeedupEvent>(HandleEvent);
			Events.AddListener<UnitUpgradeUseGemEvent>(HandleEvent);
			Events.AddListener<UnitInstantUpgradeEvent>(HandleEvent);
        }

        void OnDisable()
        {
            Events.RemoveListener<UnitCreateEvent>(HandleEvent);
            Events.RemoveListener<UnitCreateUseGemEvent>(HandleEvent);
            Events.RemoveListener<UnitClearEvent>(HandleEvent);
			Events.RemoveListener<UnitSpeedUpEvent>(HandleEvent);
			Events.RemoveListener<UnitUpgradeEvent>(HandleEvent);
			Events.RemoveListener<UnitUpgradeSpeedupEvent>(HandleEvent);
			Events.RemoveListener<UnitUpgradeUseGemEvent>(HandleEvent);
			Events.RemoveListener<UnitInstantUpgradeEvent>(HandleEvent);
        }

        void HandleEvent(UnitCreateEvent e)
        {
			// The event is acknowledged as successful before the request goes out, so the caller
			// goes on without waiting for the server.
			e.CallBack(true);
            // The second argument is zero here, where the gem variant passes e.Gems, so a normal
            // training carries no gem amount.
            UnitCreationCommon unitCreationCommon = new UnitCreationCommon(e.Unit, 0);
            // The response callback is empty, so nothing below depends on the server's answer.
            MessageHandler.Instance.SendOperation(new BuildUnitRequest(new[] { unitCreationCommon }, s =>
            {
				
            }));
			UnitType unitType = (UnitType)e.Unit.Type;
			int level = e.Unit.Level;
			RecordResourceAction ("unitCreateNormal", unitType, level);
			RecordResourceUsageAndGemUsageMetrics ("unitCreateNormal", 0, e.Cost);

			MetricsWrapper.LogMetrics ("unit:trainingCountPerState:" + GameState.GameStateManager.Instance.CurrentState (), 1f);
        }

        void HandleEvent(UnitCreateUseGemEvent e)
        {
			e.CallBack(true);
            UnitCreationCommon unitCreationCommon = new UnitCreationCommon(e.Unit, e.Gems);
            MessageHandler.Instance.SendOperation(new BuildUnitRequest(new[] { unitCreationCommon }, s =>
            {
				
			}));
			UnitType unitType = (UnitType)e.Unit.Type;
			int level = e.Unit.Level;
			RecordResourceAction ("unitCreateCompensated", unitType, level);
			RecordResourceUsageAndGemUsageMetrics ("unitCreateCompensated", e.Gems, e.Cost);

			// Gem total and count go to separate per-state keys, so a gem training adds to the
			// same count key as a normal one.
			MetricsWrapper.LogMetrics ("unit:trainingGemUsagePerState:" + GameState.GameStateManager.Instance.CurrentState (), (float)e.Gems);
			MetricsWrapper.LogMetrics ("unit:trainingCountPerState:" + GameState.GameStateManager.Instance.CurrentState (), 1f);
        }

        void HandleEvent(UnitClearEvent e)
        {
			e.CallBack(true);
			MessageHandler.Instance.SendOperation(new CancelBuildUnitRequest(e.PortalId, s =>
            {
			}));
        }

        void HandleEvent(UnitSpeedUpEvent e)
        {
            e.CallBack(true);

			// Only the ids of the units being completed are sent, together with the drop ship id
			// and the completion time.
			MessageHandler.Instance.SendOperation(new InstantCompleteUnits(e.DropShipId, e.InstantCompleteTime, e.UnitsToInstantComplete.Select(u => u.UnitCommon.Id).ToArray(), s =>
            {

			}));

			// One resource action is logged per completed unit, so three units log three entries,
			// while gem usage below is logged once for the whole batch.
			foreach(UnitCreationCommon unit in e.UnitsToInstantComplete)
			{
				UnitType unitType = (UnitType)unit.UnitCommon.Type;
				byte level = unit.UnitCommon.Level;
				RecordResourceAction ("unitCreateSpeedUp", unitType, level);
			}

			MetricsWrapper.LogMetrics ("unit:trainingGemUsagePerState:" + GameState.GameStateManager.Instance.CurrentState (), (float)e.TotalGems);

			// The cost argument is a newly constructed ResourceGroupCommon; the gems spent arrive
			// through e.TotalGems.
			RecordResourceUsageAndGemUsageMetrics ("unitCreateSpeedUp", e.TotalGems, new ResourceGroupCommon());
        }

		void HandleEvent(UnitUpgradeSpeedupEvent e)
		{
			e.CallBack (true);

			// Metrics for this speed-up are logged in the response callback rather than right
			// after sending.
			MessageHandler.Instance.SendOperation (new InstantCompleteUnitUpgradeRequest (e.Type, e.Timestamp, s => {
				
				UnitType unitType = e.Type;
				int level = e.Level;
				RecordResourceAction ("unitUpgradeSpeedUp", unitType, level);
				RecordResourceUsageAndGemUsageMetrics ("unitUpgradeSpeedUp", e.Gems, new ResourceGroupCommon());
			}));
		}

		void HandleEvent(UnitUpgradeEvent e)
		{
			e.CallBack (true);
			MessageHandler.Instance.SendOperation (new UpgradeUnitRequest(e.Type, 0, s =>
				{
					UnitType unitType = e.Type;
					// The level logged is the one being upgraded to: an event at level 3 records
					// level4 in the metric names.
					int level = e.Level + 1;
					RecordProgressAction ("unitUpgrade", unitType, level);
					RecordResourceAction ("unitUpgradeNormal", unitType, level);
					RecordResourceUsageAndGemUsageMetrics ("unitUpgradeNormal", 0, e.Cost);
				}));
		}
		void HandleEvent(UnitUpgradeUseGemEvent e)
		{
			e.CallBack (true);
			MessageHandler.Instance.SendOperation (new UpgradeUnitRequest(e.Type, e.Gems, s =>
				{
					UnitType unitType = e.Type;
					int level = e.Level + 1;
					RecordProgressAction ("unitUpgrade", unitType, level);
					RecordResourceAction ("unitUpgradeCompensated", unitType, level);
					RecordResourceUsageAndGemUsageMetrics ("unitUpgradeCompensated", e.Gems, e.Cost);
				}));
		}

		void HandleEvent(UnitInstantUpgradeEvent e)
		{
			e.CallBack (true);
			MessageHandler.Instance.SendOperation (new InstantCompleteUnitUpgradeRequest (e.Type, e.Timestamp, resultCode => {
				UnitType unitType = e.Type;
				// Unlike the two upgrade handlers above, e.Level is logged unchanged, with no +1.
				int level = e.Level;
				RecordProgressAction("unitUpgrade", unitType, level);
				RecordResourceAction ("unitUpgradeInstantUpgrade", unitType, level);
				RecordResourceUsageAndGemUsageMetrics ("unitUpgradeInstantUpgrade", e.Gems, new ResourceGroupCommon());
			}));
		}

		static void RecordProgressAction(string metricName, UnitType unitType, int toLevel)
		{
			// With metricName unitUpgrade and level 4 this logs
			// unit:progressAction:unitUpgrade:<unit type>:level4, with a null value.
			MetricsWrapper.LogMetrics("unit:progressAction:" + metricName + ":" + unitType + ":level" + toLevel, null);
		}

		static void RecordResourceAction(string metricName, UnitType unitType, int toLevel)
		{
			MetricsWrapper.LogMetrics("unit:resourceAction:" + metricName + ":" + unitType + ":level" + toLevel, null);
		}

		/// <summary>
		/// Logs gem spending under two keys and each resource kind under its own key, and skips any
		/// amount that is not positive. Example: metricName unitCreateCompensated, 5 gems and a
		/// cost of 100 credit log gemUsage:unitCreateCompensated 5,
		/// resourceUsage:unitCreateCompensated:gem 5 and resourceUsage:unitCreateCompensated:credit
		/// 100.
		/// </summary>
		static void RecordResourceUsageAndGemUsageMetrics(string metricName, int gems, ResourceGroupCommon cost)
		{
			//Record gem usage metrics
			if(gems > 0)
			{
				MetricsWrapper.LogMetrics ("gemUsage:" + metricName, (float)gems);
				MetricsWrapper.LogMetrics ("resourceUsage:" + metricName + ":gem", (float)gems);
			}

			if (cost.Credit > 0) {
				MetricsWrapper.LogMetrics ("resourceUsage:" + metricName + ":credit", (float)cost.Credit);
			}
			if(cost.Plastic > 0)
			{
				MetricsWrapper.LogMetrics ("resourceUsage:" + metricName + ":plastic", (float)cost.Plastic);
			}
			if(cost.Alloy > 0)
			{
				MetricsWrapper.LogMetrics ("resourceUsage:" + metricName + ":alloy", (float)cost.Alloy);
			}
			if(cost.Exo > 0)
			{
				MetricsWrapper.LogMetrics ("resourceUsage:" + metricName + ":exo", (float)cost.Exo);
			}
		}
    }
}
