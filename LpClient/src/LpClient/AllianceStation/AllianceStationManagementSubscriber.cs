/*
 * A MonoBehaviour that, while enabled, listens for alliance-station game events and turns each one
 * into a server request. When the request's callback runs, it logs metrics and reports back
 * through the callback carried on the event. Requests go out through either MessageHandler or
 * SynchronousMessageHandler. Activation and deactivation also post a local alliance chat message
 * and update the own-station map repository. Two static helpers build metric keys from a metric
 * name, the station type and a target level.
 */
using CommonData;
using TypeEnums = CommonData.TypeEnums;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using Common.ClientRequests.Player;
using Combat.Network.Requests.StationBuilding;
using LpClient.Alliance;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.LoadScene;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using System;
using UnityEngine;
using LpClient.PusherChannelWrapper;
using LpClient.GalaxyMap.GameEvent;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance;

namespace LpClient.AllianceStation
{
    /// <summary>
    /// Has no fields. Each handler reads its inputs from the event or from shared singletons such
    /// as ClientCache, MessageHandler, PusherWrapper and MapManager.
    /// </summary>
    public class AllianceStationManagementSubscriber : MonoBehaviour
    {
        #region Unity Functions

        /// <summary>
        /// Every listener added here has a matching RemoveListener in OnDisable. A new subscription
        /// needs both halves, or a disabled or destroyed component would keep receiving events.
        /// </summary>
        private void OnEnable()
        {
            Events.AddListener<StationBuildingMoveEvent>(HandleStationMoveEvent);
            Events.AddListener<StationBuildingHealEvent>(HandleStationHealEvent);
            Events.AddListener<StationBuildingHealStartEvent>(HandleStationHealStartEvent);
            Events.AddListener<StationRaidStartEvent>(HandleStationRaidStartEvent);
            Events.AddListener<StationActivateEvent>(HandleStationActivateEvent);
            Events.AddListener<StationDeactivateEvent>(HandleStationDeactivateEvent);
            Events.AddListener<StationBuildingHealRefreshEvent>(HandleStationBuildingRefreshEvent);
            Events.AddListener<StationBuildingHealthStateRefreshEvent>(HandleStationBuildingHealthStateRefreshEvent);
            Events.AddListener<StationRaidRefreshEvent>(HandleRaidRefreshEvent);
            Events.AddListener<FetchOwnDonationEvent>(HandleFetchOwnDonationEvent);
            Events.AddListener<StationDonateEvent>(HandleStationDonationEvent);

			Events.AddListener<StationStartUpgradeEvent>(HandleStartStationUpgrade);
			Events.AddListener<StationCreateEvent>(HandleStationCreate);

            Events.AddListener<AllianceContributeToStationRepairEvent>(HandleAllianceContributeToStationRepairEvent);

            Events.AddListener<BuildingAllianceSpeedUpEvent>(HandleBuildingAllianceSpeedUpEvent);
        }
        
        /// <summary>
        /// Mirrors OnEnable handler for handler, so re-enabling the component does not stack
        /// duplicate subscriptions.
        /// </summary>
        private void OnDisable()
        {
            Events.RemoveListener<StationBuildingMoveEvent>(HandleStationMoveEvent);
            Events.RemoveListener<StationBuildingHealEvent>(HandleStationHealEvent);
            Events.RemoveListener<StationBuildingHealStartEvent>(HandleStationHealStartEvent);
            Events.RemoveListener<StationRaidStartEvent>(HandleStationRaidStartEvent);
            Events.RemoveListener<StationActivateEvent>(HandleStationActivateEvent);
            Events.RemoveListener<StationDeactivateEvent>(HandleStationDeactivateEvent);
            Events.RemoveListener<StationBuildingHealRefreshEvent>(HandleStationBuildingRefreshEvent);
            Events.RemoveListener<StationBuildingHealthStateRefreshEvent>(HandleStationBuildingHealthStateRefreshEvent);
            Events.RemoveListener<StationRaidRefreshEvent>(HandleRaidRefreshEvent);
            Events.RemoveListener<FetchOwnDonationEvent>(HandleFetchOwnDonationEvent);
            Events.RemoveListener<StationDonateEvent>(HandleStationDonationEvent);

            Events.RemoveListener<StationStartUpgradeEvent>(HandleStartStationUpgrade);
			Events.RemoveListener<StationCreateEvent>(HandleStationCreate);

            Events.RemoveListener<AllianceContributeToStationRepairEvent>(HandleAllianceContributeToStationRepairEvent);

            Events.RemoveListener<BuildingAllianceSpeedUpEvent>(HandleBuildingAllianceSpeedUpEvent);
        }
        #endregion

        #region Event Handlers

        private void HandleBuildingAllianceSpeedUpEvent(BuildingAllianceSpeedUpEvent e) 
        {
            // The callback reports success only for a zero result code and passes along
            // whatever building the server returned.
            MessageHandler.Instance.SendOperation(new ActivatePlanetCultivatorRequest(e.BoostStationId, (short resultCode, BuildingCommon buildingCommon) =>
            {
                // Both metrics are logged before the result code is checked, so failed boosts are
                // counted too.
                MetricsWrapper.LogMetricsWithPlanetLevel("station:action:speedUpBoost");
                MetricsWrapper.LogMetricsWithAllianceRole("station:action:speedUpBoost");

                e.CallBack(resultCode == 0, buildingCommon);
            }));
        }

        private void HandleAllianceContributeToStationRepairEvent(AllianceContributeToStationRepairEvent e)
        {
            // The request carries the credit amount, the gem count and the Pusher socket id, and
            // it is sent through the synchronous handler rather than MessageHandler.
            SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new ContributeToStationRepairRequest(e.TargetId, e.CreditContributionAmount, e.Gems, PusherWrapper.Instance.SocketId, result =>
            {
                MetricsWrapper.LogMetricsWithPlanetLevel("station:action:contributeRepair");
                MetricsWrapper.LogMetricsWithAllianceRole("station:action:contributeRepair");

                // The metric name is chosen by gem use. For example, Gems 5 and CreditSpent 200
                // log contributeRepairCompensated with a gem count of 5 and credit 200. Gems 0
                // logs contributeRepairNormal with credit only. The credit figure comes from
                // CreditSpent, not CreditContributionAmount.
                if (e.Gems > 0)
                {
                    RecordMetrics("contributeRepairCompensated", e.Gems, new ResourceGroupCommon { Credit = e.CreditSpent }, e.StationType, e.Level);
                }
                else
                {
                    RecordMetrics("contributeRepairNormal", 0, new ResourceGroupCommon { Credit = e.CreditSpent }, e.StationType, e.Level);
                }

                // The result is not inspected, so the caller is always told the contribution
                // succeeded.
                e.CallBack(true);
            }));
        }

        private void HandleStartStationUpgrade(StationStartUpgradeEvent e)
		{
			SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new StartUpgradeAllianceStationRequest(e.StationCommon.Id, (status) =>
			{
				// The upgrade target is the current level plus one. A level 3 station of some type
				// T logs station:progressAction:startUpgrade:T:level4.
				int toLevel = e.StationCommon.Level + 1;
                MetricsWrapper.LogMetrics("station:action:startUpgrade:target:" + ((TypeEnums.AllianceStationType)e.StationCommon.SubType));
				RecordProgressAction("startUpgrade", (TypeEnums.AllianceStationType)e.StationCommon.SubType, toLevel);
				MetricsWrapper.LogMetricsWithPlanetLevel("station:action:startUpgrade");
				MetricsWrapper.LogMetricsWithAllianceRole("station:action:startUpgrade");

				// The status passed to this callback is unused, and the event callback takes no
				// arguments.
				e.CallBack();
			}));
		}

		private void HandleStationCreate(StationCreateEvent e)		
		{
			// Station type and slot are narrowed to byte for the request.
			MessageHandler.Instance.SendOperation(new CreateAllianceStationRequest((byte)e.StationType, (byte)e.Slot, 
                (buildResult, newGalaxyObjectCommon) =>
			{
                MetricsWrapper.LogMetrics("station:action:startCreate:target:" + e.StationType);
				// Creation is always recorded as progress toward level 1.
				RecordProgressAction("startCreate", e.StationType, 1);
				MetricsWrapper.LogMetricsWithPlanetLevel("station:action:startCreate");
				MetricsWrapper.LogMetricsWithAllianceRole("station:action:startCreate");

				// The build result is not checked; the caller receives whatever galaxy object the
				// server returned.
				e.CallBack(newGalaxyObjectCommon);
			}));
		}

		private void HandleStationMoveEvent(StationBuildingMoveEvent e)
		{
			// The caller is told of success before the move request is sent, and the empty lambda
			// below discards the server's reply. The UI therefore never learns of a failed move.
			e.CallBack(true, e.BuildingCommon);

			// A one-element batch holds the building's current position, as already set on the
			// event's BuildingCommon.
			var movement = new BuildingMovementCommon
			{
				BuildingId = e.BuildingCommon.Id,
				X = e.BuildingCommon.PositionX,
				Y = e.BuildingCommon.PositionY
			};

			// The target comes from the currently selected galaxy object, which is dereferenced
			// unchecked, so a selection must exist when this event is raised.
			NewGalaxyObjectCommon newGalaxyObjectCommon = ClientCache.CurrentSelectedNewGalaxyObjectCommon;
			MessageHandler.Instance.SendOperation(new MoveStationBuildingRequest(newGalaxyObjectCommon.TargetId, new[] { movement }, e.IsRelic, 
                e.IsAlmostOver, callback => { }));
		}
		
		private void HandleStationHealEvent(StationBuildingHealEvent e)
		{
			MessageHandler.Instance.SendOperation(new ContributeToStationBuildingHealRequest(e.StationBuildingCommon.Id, e.StationCommon.Id,
				(s) =>
				{
					// Building-heal metrics use the alliance: prefix, unlike the station: prefix
					// of the other station actions.
					MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:contributeBuildingHeal");
					MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:contributeBuildingHeal");

					e.callBack(s == 0);
				}));
		}

		private void HandleStationHealStartEvent(StationBuildingHealStartEvent e)
		{
			// Besides the success callback, the event's ReverseCallBack is handed to the request
			// unchanged.
			MessageHandler.Instance.SendOperation(new StartStationBuildingHealRequest(e.StationBuildingCommon.Id, e.StationCommon.Id,
				(s) =>
				{
					MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:startBuildingHeal");
                    MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:startBuildingHeal");
					// The credit cost logged is the value the caller put on the event, not an
					// amount reported by the server, and it is logged whatever the status.
					MetricsWrapper.LogMetrics("resourceUsage:startBuildingHeal:allianceCredit", e.AllianceCreditCost);

                    e.callBack(s == 0);
				}, e.ReverseCallBack));
		}

		private void HandleStationRaidStartEvent(StationRaidStartEvent e)
		{
			SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new StartAllianceRaidRequest(e.StationCommon.Id, e.StationCommon.AllianceId,
				false, (s, raid) =>
				{
					MetricsWrapper.LogMetrics("alliance:action:startRaid:target:" + e.StationType);
					MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:startRaid");
					MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:startRaid");
					MetricsWrapper.LogMetrics("resourceUsage:startRaid:allianceCredit", e.AllianceCreditCost);

					// The raid is stored on the event before callBack runs, so the callback can
					// read it from callBackRaidCommon. It is stored even when the status is
					// non-zero.
					e.callBackRaidCommon = raid;
					e.callBack(s == 0);
				}));
		}
		
		private void HandleStationActivateEvent(StationActivateEvent e)
		{
			SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new ActivateAllianceStationRequest(e.StationCommon.Id, PusherWrapper.Instance.SocketId, s =>
			{
				MetricsWrapper.LogMetrics("station:action:activate:target:" + (TypeEnums.AllianceStationType)e.StationCommon.SubType);
				MetricsWrapper.LogMetricsWithPlanetLevel("station:action:activate");
				MetricsWrapper.LogMetricsWithAllianceRole("station:action:activate");

				// SubType is stored as a raw number and is cast to the station type enum for both
				// the metric key and the chat message.
				var stationType = (TypeEnums.AllianceStationType)e.StationCommon.SubType;

				// The chat message is built from the own player's name and alliance and is added
				// locally before the status check, so it appears for any status.
				AlliancePushChannel alliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId);
				alliancePushChannel.AddChatMessageLocally(new ActivateStationPushMessageAdapter(new AllianceStationPushMessage
                (
					name: ClientCache.OwnPlayer.Name, 
					stationType: stationType, 
					stationId: e.StationCommon.Id)));

				// The local state and map repository are set to Active only when the status is
				// zero.
				if (s == 0)
				{
					e.StationCommon.State = (byte)TypeEnums.AllianceStationState.Active;
					MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnStation(e.StationCommon);
				}

				e.callBack(s == 0);
			}));
		}
		
		private void HandleStationDeactivateEvent(StationDeactivateEvent e)
		{
			SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new DeactivateAllianceStationRequest(e.StationCommon.Id, PusherWrapper.Instance.SocketId, s =>
			{
				MetricsWrapper.LogMetrics("station:action:deactivate:target:" + (TypeEnums.AllianceStationType)e.StationCommon.SubType);
				MetricsWrapper.LogMetricsWithPlanetLevel("station:action:deactivate");
				MetricsWrapper.LogMetricsWithAllianceRole("station:action:deactivate");

                var stationType = (TypeEnums.AllianceStationType)e.StationCommon.SubType;

                // Mirrors activation: the local chat entry uses the deactivate adapter and is also
                // posted regardless of status.
                AlliancePushChannel alliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId);
				alliancePushChannel.AddChatMessageLocally(new DeactivateStationPushMessageAdapter(new AllianceStationPushMessage
				(
					name: ClientCache.OwnPlayer.Name, 
					stationType: stationType, 
					stationId: e.StationCommon.Id)));

                // As with activation, the state is set to Inactive only when the status is zero,
                // before the caller learns whether the request succeeded.
                if (s == 0)
                {
                    e.StationCommon.State = (byte)TypeEnums.AllianceStationState.Inactive;
                    MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnStation(e.StationCommon);
                }

                e.callBack(s == 0);
			}));
		}
		
		private void HandleStationBuildingRefreshEvent(StationBuildingHealRefreshEvent e)
		{
			MessageHandler.Instance.SendOperation(new GetStationBuildingHealsRequest(e.StationCommon.AllianceId, e.StationCommon.Id,
				(s1, healDatas) => { e.CallBack(healDatas); }));
		}
		
		private void HandleStationBuildingHealthStateRefreshEvent(StationBuildingHealthStateRefreshEvent e)
		{
			// Defenders query building damage by station id alone. Attackers also need the id of
			// the alliance's current attacker raid from the own-alliance raid cache.
			if (e.IsDefender)
			{
				MessageHandler.Instance.SendOperation(new GetBuildingDamagesDefenderRequest(e.StationCommon.Id, (s, commons) => { e.CallBack(commons); }));
			}
			else
			{
				// AttackerRaid is dereferenced unchecked, so this branch expects an attacker raid
				// to be cached.
				MessageHandler.Instance.SendOperation(new GetBuildingDamagesAttackerRequest(e.StationCommon.Id, 
					ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AttackerRaid.AllianceRaidId,
					(s, commons) => { e.CallBack(commons); }));
			}
		}
		
		private void HandleRaidRefreshEvent(StationRaidRefreshEvent e)
		{
			// No request is sent here directly. The station's alliance data cache supplies the
			// defender raids, and they are forwarded unchanged.
			AllianceDataCache allianceData = ClientCache.AllianceCache.GetAllianceData(e.StationCommon.AllianceId);
			allianceData.GetDefenderRaids(defenderRaids =>
			{
				e.CallBack(defenderRaids);
			});
		}

		private void HandleFetchOwnDonationEvent(FetchOwnDonationEvent e)
		{
			// The status is ignored, and the caller receives the contribution record as returned.
			MessageHandler.Instance.SendOperation(new GetContributionRequest(e.StationId, (s, common) => e.CallBack(common)));
		}

		private void HandleStationDonationEvent(StationDonateEvent e)
		{
			MessageHandler.Instance.SendOperation(
				new ContributeToStationUpgradeRequest(
                    e.StationId, 
                    e.SpentMaterialAmount, 
                    e.Type,
                    e.UseType,
                    e.GemAmount, 
                    PusherWrapper.Instance.SocketId, 
                    s =>
				{
					// Only the field for the donated currency is filled. A Type other than
					// Plastic, Alloy or Exo leaves the group empty, so only gem usage and the
					// action key are recorded.
					var resourceGroup = new ResourceGroupCommon();
					if (e.Type == TypeEnums.CurrencyType.Plastic)
					{
						resourceGroup.Plastic = e.SpentMaterialAmount;
					}
					else if (e.Type == TypeEnums.CurrencyType.Alloy)
					{
						resourceGroup.Alloy = e.SpentMaterialAmount;
					}
					else if (e.Type == TypeEnums.CurrencyType.Exo)
					{
						resourceGroup.Exo = e.SpentMaterialAmount;
					}

					// Level 0 is treated as creation progress, giving toLevel 1. Any other level
					// counts as upgrade progress. Donating 500 Alloy at level 2 logs
					// resourceUsage:donateUpgradeProgress:alloy 500, with gem usage keyed to level
					// 3.
					int toLevel = e.Level + 1;

					if (e.Level == 0)
					{
						MetricsWrapper.LogMetricsWithPlanetLevel("station:action:donateCreateProgress");
						MetricsWrapper.LogMetricsWithAllianceRole("station:action:donateCreateProgress");

						RecordMetrics("donateCreateProgress", e.GemAmount, resourceGroup, e.StationType, toLevel);
					}
					else
					{
						MetricsWrapper.LogMetricsWithPlanetLevel("station:action:donateUpgradeProgress");
						MetricsWrapper.LogMetricsWithAllianceRole("station:action:donateUpgradeProgress");

						RecordMetrics("donateUpgradeProgress", e.GemAmount, resourceGroup, e.StationType, toLevel);
					}

					// Metrics are recorded before the status is checked; only the callback
					// distinguishes success.
					e.CallBack(s == 0);
				}));
		}
        #endregion

        /// <summary>
        /// Builds one key per call, in the form
        /// station:progressAction:&lt;name&gt;:&lt;type&gt;:level&lt;toLevel&gt;, with no numeric
        /// value attached.
        /// </summary>
        private static void RecordProgressAction(string metricName, TypeEnums.AllianceStationType stationType,
			int toLevel)
		{
			MetricsWrapper.LogMetrics("station:progressAction:"  + metricName + ":" + stationType + ":level" + toLevel);
		}
		
		/// <summary>
		/// Always logs the action key first. It then logs each cost that is greater than zero, so
		/// zero or negative amounts produce no resourceUsage entry.
		/// </summary>
		private static void RecordMetrics(string metricName, int gems, ResourceGroupCommon cost, 
			TypeEnums.AllianceStationType stationType, int toLevel)
		{
            MetricsWrapper.LogMetrics("station:action:" + metricName + ":target:" + stationType);
			if (gems > 0)
			{
				// The gem-usage key ends with the bare target level, not the levelN form used by
				// RecordProgressAction. For example, it reads gemUsage:donateCreateProgress:T:1
				// with the gem count as its value.
				MetricsWrapper.LogMetrics("gemUsage:" + metricName + ":" + stationType + ":" + toLevel, gems);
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
