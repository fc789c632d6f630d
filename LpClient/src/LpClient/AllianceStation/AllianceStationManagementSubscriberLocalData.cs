/*
 * Answers alliance-station game events with data built locally on the client. Each event type gets
 * one handler, registered while the component is enabled and removed while it is disabled. Move
 * requests are accepted as sent. Heal refreshes get one heal record per building in the scene's
 * BuildingManager. Raid refreshes get a fixed list of ten raids aimed at the requesting station,
 * and the remaining handlers take their event without acting on it.
 */
using System;
using System.Collections.Generic;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameState;
using LpClient.Utility;
using CommonData;
using UnityEngine;
using CommonData.EntityCommons;

namespace LpClient.AllianceStation
{
	public class AllianceStationManagementSubscriberLocalData : MonoBehaviour
	{
		#region Initialization
		private void OnEnable()
		{
			// Listeners are added on every enable and matched one-for-one in OnDisable, so each
			// enable/disable pair adds and removes the same nine handlers.
			subscribeEvents();
		}

		private void subscribeEvents()
		{
			Events.AddListener<StationBuildingMoveEvent>(HandleStationMoveEvent);
			Events.AddListener<StationBuildingHealEvent>(HandleStationHealEvent);
			Events.AddListener<StationBuildingHealStartEvent>(HandleStationHealStartEvent);
			Events.AddListener<StationRaidStartEvent>(HandleStationRaidStartEvent);
			Events.AddListener<StationActivateEvent>(HandleStationActivateEvent);
			Events.AddListener<StationDeactivateEvent>(HandleStationDeactivateEvent);
			Events.AddListener<StationAttackStartEvent>(HandleStationAttackStartEvent);
			Events.AddListener<StationBuildingHealRefreshEvent>(HandleStationBuildingRefreshEvent);
			Events.AddListener<StationRaidRefreshEvent>(HandleStationViewRaidProgressEvent);
		}

		private void OnDisable()
		{
			Events.RemoveListener<StationBuildingMoveEvent>(HandleStationMoveEvent);
			Events.RemoveListener<StationBuildingHealEvent>(HandleStationHealEvent);
			Events.RemoveListener<StationBuildingHealStartEvent>(HandleStationHealStartEvent);
			Events.RemoveListener<StationRaidStartEvent>(HandleStationRaidStartEvent);
			Events.RemoveListener<StationActivateEvent>(HandleStationActivateEvent);
			Events.RemoveListener<StationDeactivateEvent>(HandleStationDeactivateEvent);
			Events.RemoveListener<StationAttackStartEvent>(HandleStationAttackStartEvent);
			Events.RemoveListener<StationBuildingHealRefreshEvent>(HandleStationBuildingRefreshEvent);
			Events.RemoveListener<StationRaidRefreshEvent>(HandleStationViewRaidProgressEvent);
		}
		#endregion

		private void HandleStationMoveEvent(StationBuildingMoveEvent e)
		{
			// Reports the move as successful and hands back the same building data it received.
			e.CallBack(true, e.BuildingCommon);
		}

		private void HandleStationHealEvent(StationBuildingHealEvent e)
		{

		}

		private void HandleStationHealStartEvent(StationBuildingHealStartEvent e)
		{

		}

		private void HandleStationRaidStartEvent(StationRaidStartEvent e)
		{

		}

		private void HandleStationActivateEvent(StationActivateEvent e)
		{

		}

		private void HandleStationDeactivateEvent(StationDeactivateEvent e)
		{

		}

		private void HandleStationAttackStartEvent(StationAttackStartEvent e)
		{

		}

		private void HandleStationBuildingRefreshEvent(StationBuildingHealRefreshEvent e)
		{
			// Looks the manager up on every call; with no BuildingManager in the scene the
			// callback still runs, with an empty array.
			BuildingManager buildingManager = FindObjectOfType<BuildingManager>();
			var buildingHealthStates = new List<BuildingHealthStateCommon>();
			var healCommons = new List<StationBuildingHealDataCommon>();
			if (buildingManager != null)
			{
				foreach (var buildingCommon in buildingManager.Buildings)
				{
					var state = new BuildingHealthStateCommon
					{
						Id = buildingCommon.Id,
						IsDestroyed = false,
						Health = 10
					};
					// Each heal record starts now for this building and lists three drones, the
					// first of them sent by the local player.
					var healDataCommon = new StationBuildingHealDataCommon()
					{
						StationBuildingHeal = new StationBuildingHealCommon
						{
							BuildingId = buildingCommon.Id,
							TimeStarted = DateTime.UtcNow
						},
						HealDrones = new HealDroneCommon[]
						{
							new HealDroneCommon
							{
								PlayerId = ClientCache.OwnPlayer.Id,
								SentTime = DateTime.UtcNow
							},
							new HealDroneCommon
							{
								PlayerId = new System.Guid(),
								SentTime = DateTime.UtcNow
							},
							new HealDroneCommon
							{
								PlayerId = new System.Guid(),
								SentTime = DateTime.UtcNow
							}
						}
					};
					buildingHealthStates.Add(state);
					healCommons.Add(healDataCommon);
				}
			}
			// Only the heal records go back, one per building: five buildings in the manager give
			// five records.
			e.CallBack(healCommons.ToArray());
		}

		private void HandleStationViewRaidProgressEvent(StationRaidRefreshEvent e)
		{
			var raidHistories = new List<AllianceRaidCommon>();
			// Builds ten entries. Entry i is named "allianceName" plus i and has Progress i, so
			// progress runs 0 through 9, and every entry targets the station and alliance carried
			// by the event.
			for (int i = 0; i < 10; i++)
			{
				var common = new AllianceRaidCommon
				{
					AttackerAllianceId = new Guid(),
					AttackerAllianceName = "allianceName" + i,
					StartTime = DateTime.UtcNow,
					TargetAllianceId = e.StationCommon.AllianceId,
					TargetId = e.StationCommon.Id,
					Progress = (byte) i
				};
				raidHistories.Add(common);
			}
			e.CallBack(raidHistories.ToArray());
		}
	}
}
