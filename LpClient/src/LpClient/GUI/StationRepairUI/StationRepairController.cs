/*
 * Fetches repair data for the station repair panel and sends the player's contribution. Repair
 * contributions, whether pushed over the alliance channel or confirmed for the player, are turned
 * into seconds of repair time. Both kinds are reported through OnExternalRepairContribution, which
 * the displayer uses to move its countdown. The two fetch coroutines wrap callback requests and
 * yield frames until the callback arrives.
 */
using Assets.UnityPackages.Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Alliance;
using LpClient.GalaxyMap.Objects;
using LpClient.GameEvents;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using System;
using System.Collections;
using UnityEngine;

namespace LpClient.GUI.StationRepairUI
{
    public class StationRepairController : MonoBehaviour
    {
        /// <summary>
        /// Station id, repair seconds gained, and an accompanying message that is empty for the
        /// player's own contribution.
        /// </summary>
        public delegate void RepairContributionDelegate(Guid stationId, int timeSeconds, string msg);

        private AlliancePushChannel _alliancePushChannel;
        public event RepairContributionDelegate OnExternalRepairContribution = (a, b, c) => { };

        /// <summary>
        /// Only a player in an alliance (non-empty id) subscribes to the alliance push channel;
        /// OnDisable uses the same channel reference to unsubscribe.
        /// </summary>
        void OnEnable()
        {
            if (ClientCache.OwnPlayer.AllianceId != Guid.Empty)
            {
                _alliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId, string.Empty);
                _alliancePushChannel.OnStationRepairContributed += HandleRepairContributed;
            }
        }

        void OnDisable()
        {
            if (_alliancePushChannel != null)
            {
                _alliancePushChannel.OnStationRepairContributed -= HandleRepairContributed;
            }
        }

        /// <summary>
        /// The pushed value is converted to seconds using the station's type and level from the
        /// cached own alliance data.
        /// </summary>
        void HandleRepairContributed(AllianceStationPushMessageAdapter pushMessage)
        {
            var allianceData = ClientCache.AllianceCache.OwnAllianceData;
            var stationCommon = allianceData.GetStationById(pushMessage.StationId);
            var secondsToAdd = StationRepairLogic.ConvertToSeconds(
                (AllianceStationType) stationCommon.SubType,
                stationCommon.Level,
                pushMessage.Value);

            OnExternalRepairContribution(pushMessage.StationId, secondsToAdd, pushMessage.Message);
        }

        /// <summary>
        /// Usable with yield return: the coroutine keeps yielding a frame until GetStation's
        /// callback has passed the station on.
        /// </summary>
        public IEnumerator GetAllianceStation(NewGalaxyObjectCommon selectedObject, Action<AllianceStationCommon> callBack)
        {
            var isDone = false;
            var ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;
            ownAllianceData.GetStation(selectedObject.TargetId, s =>
            {
                callBack(s);
                isDone = true;
            });
            while (!isDone)
            {
                yield return null;
            }
        }

        public IEnumerator GetRepairs(NewGalaxyObjectCommon selectedObject, Action<Guid[]> callBack)
        {
            var isDone = false;

            Events.Fire(new LpClient.GalaxyMap.GameEvent.GetPlayerStationRepairsEvent
            {
                CallBack = (success, repairIds) =>
                {
                    // isDone is set only on success, so after a failed reply this coroutine keeps
                    // waiting.
                    if (success)
                    {
                        callBack(repairIds);
                        isDone = true;
                    }
                }
            });
            while (!isDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Sends a contribution request. creditContributionAmount is the amount counted toward
        /// repair, creditSpent is the credit actually paid, and gems are sent alongside.
        /// </summary>
        public void Send(AllianceStationCommon allianceStation, int creditContributionAmount, int creditSpent, int gems, Action action)
        {
            GameEvents.Events.Fire(new LpClient.GalaxyMap.GameEvent.AllianceContributeToStationRepairEvent
            {
                TargetId = allianceStation.Id,
                CreditContributionAmount = creditContributionAmount,
                Gems = gems,
                Level = allianceStation.Level,
                StationType = (AllianceStationType)allianceStation.SubType,
                CreditSpent = creditSpent,
                CallBack = success =>
              {
                  // On success, the player's own contribution is converted and raised like a
                  // pushed one, with no message, before the caller's action runs; on failure
                  // nothing happens.
                  if (success)
                  {
                      var secondsToAdd = StationRepairLogic.ConvertToSeconds(
                          (AllianceStationType)allianceStation.SubType,
                          allianceStation.Level,
                          creditContributionAmount);

                      OnExternalRepairContribution(allianceStation.Id, secondsToAdd, String.Empty);
                      action();
                  }
              }
            });
        }
    }
}
