/*
 * Periodically re-fetches the local player from the server while the game is idle. The constructor
 * schedules an alarm one interval ahead, and TryRefresh keeps rescheduling itself under the same
 * alarm id. When the server's resources are lower than the local copy in any currency, the
 * player's activity log is fetched and shown through the ActivityLogController.
 * RefreshOwnPlayerCommon is static and can also be called directly with its own callback.
 */
#region DLLS

using System;
using System.Diagnostics;
using CommonData.EntityCommons;
using Common.Constants;
using LpClient.GameState;
using LpClient.UIRevamped.ActivityLog;
using LpClient.GameSystems;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using Zenject;
using Debug = UnityEngine.Debug;

#endregion

namespace LpClient.GameEvents
{
    public class ClientCacheRefresher
    {
        private readonly ActivityLogController _activityLogController;
        private readonly IAlarmService _alarmService;
        private readonly Guid _alarmId;
        /// <summary>
        /// Derived from a minutes constant; for example, 5 minutes gives a 300-second interval.
        /// </summary>
        private readonly int _playerRefreshIntervalSeconds;

        [Inject]
        public ClientCacheRefresher(ActivityLogController activityLogController, IAlarmService alarmService)
        {
            _activityLogController = activityLogController;
            _alarmService = alarmService;

            _playerRefreshIntervalSeconds = Conf.Instance.ResourceCompensationSystemConstant.ResourceCompensationTimeMinutes * 60;
            // One id per refresher, reused for every reschedule so the same alarm entry is
            // scheduled again each time.
            _alarmId = Guid.NewGuid();
            _alarmService.ScheduleAlarm(_alarmId, ServerTime.UtcNow.AddSeconds(_playerRefreshIntervalSeconds),
                TryRefresh);
        }

        private void TryRefresh()
        {
            // Refreshes only when the state manager exists, no attack is running and no requests
            // are queued; otherwise it polls again after 1 second until those conditions hold.
            if (GameStateManager.Instance != null && GameStateManager.Instance.CurrentState() != GameState.GameState.Attack && !MessageHandler.Instance.HasRequestsQueued)
            {
                RefreshOwnPlayerCommon(activity =>
                {
                    _activityLogController.Initialize(activity);
                    _activityLogController.Display();
                });
                // The next refresh is scheduled as soon as the request is sent, not when the
                // response arrives.
                _alarmService.ScheduleAlarm(_alarmId, ServerTime.UtcNow.AddSeconds(_playerRefreshIntervalSeconds), TryRefresh);
            }
            else
            {
                _alarmService.ScheduleAlarm(_alarmId, ServerTime.UtcNow.AddSeconds(1), TryRefresh);
            }
        }

        /// <summary>
        /// Does nothing until the player has been created. The server player is compared with
        /// ClientCache.OwnPlayer before OwnPlayer is overwritten; after the assignment the local
        /// resources would already equal the server's. For example, 500 local Credit against 300
        /// received leaves 200, which is above zero, so the activity is requested and passed to the
        /// callback. When no currency is lower on the server, the callback is never invoked.
        /// </summary>
        public static void RefreshOwnPlayerCommon(Action<PlayerActivityCommon> callback = null)
        {
            if (ClientCache.IsPlayerCreated)
            {
                MessageHandler.Instance.SendOperation(new GetPlayerRequest((s, player) =>
                {
                    var receivedResources = new ResourceGroupCommon
                    {
                        Credit = player.Credit,
                        Plastic = player.Plastic,
                        Alloy = player.Alloy,
                        Exo = player.Exo
                    };

                    var compensatedResources = ClientCache.OwnPlayer.GetResources() - receivedResources;
                    if (compensatedResources.Credit > 0 || compensatedResources.Plastic > 0 ||
                        compensatedResources.Alloy > 0 || compensatedResources.Exo > 0)
                    {
                        MessageHandler.Instance.SendOperation(new GetPlayerActivityRequest(ClientCache.OwnPlayer.Id,
                            (r, activity) =>
                            {
                                if (callback != null)
                                    callback(activity);
                            }));
                    }
                    // Passes through the OwnPlayer setter, so a changed home coordinate fires the
                    // position-change events.
                    ClientCache.OwnPlayer = (PlayerInfo)player;
                }));
            }
        }
    }
}
