/*
 * Reacts to defender raids ending, both by push messages and by timed alarms. The constructor
 * subscribes four push events, one each for relic or station raids won or lost. Each one maps to
 * HandleRaidOver with the station or relic id, which removes that target's bookmark.
 * UpdateDefenderRaids schedules one alarm per raid at its expected end, and the alarm refetches
 * defender raids through the own-alliance cache. Dispose must unsubscribe the same four handlers,
 * which OwnAllianceDataCache.Clear does.
 */
using System;
using Common.Constants;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.Alliance {
    public class RaidEndingHandler : IDisposable {
        private readonly IAlarmService _alarmService;
        private readonly IRaidBookmarkService _raidBookMarkService;
        private readonly AlliancePushChannel _alliancePushChannel;

        public RaidEndingHandler(IAlarmService alarmService, IRaidBookmarkService raidBookmarkService, AlliancePushChannel alliancePushChannel) {
            _alarmService = alarmService;
            _raidBookMarkService = raidBookmarkService;
            _alliancePushChannel = alliancePushChannel;
            alliancePushChannel.OnDefenderRelicRaidLost += HandleRelicRaidLost;
            alliancePushChannel.OnDefenderRelicRaidWon += HandleRelicRaidWon;
            alliancePushChannel.OnDefenderStationRaidLost += HandleStationRaidLost;
            alliancePushChannel.OnDefenderStationRaidWon += HandleStationRaidWon;
        }

        private void HandleStationRaidWon(AllianceStationPushMessageAdapter pushmessage)
        {
           HandleRaidOver(pushmessage.StationId, true, pushmessage.Message);
        }

        private void HandleStationRaidLost(AllianceStationPushMessageAdapter pushmessage)
        {
            HandleRaidOver(pushmessage.StationId, false, pushmessage.Message);
        }

        private void HandleRelicRaidWon(AllianceRelicPushMessageAdapter pushmessage)
        {
            HandleRaidOver(pushmessage.RelicId, true, pushmessage.Message);
        }

        void HandleRelicRaidLost(AllianceRelicPushMessageAdapter pushmessage)
        {
            HandleRaidOver(pushmessage.RelicId, false, pushmessage.Message);
        }

        public void UpdateDefenderRaids(AllianceRaidCommon[] defenderRaids)
        {
            foreach (var raid in defenderRaids)
            {
                // For example, a raid started at 12:00:00 with RaidLengthSeconds of 900 gets an
                // alarm at 12:15:00.
                var endtime = raid.StartTime + TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds);
                // Removing first keeps repeated updates from stacking several alarms for one
                // target.
                _alarmService.RemoveAlarm(raid.TargetId);
                _alarmService.ScheduleAlarm(raid.TargetId, endtime, () =>
                {
                    // The refetch goes through OwnAllianceDataCache.GetDefenderRaids, which calls
                    // UpdateDefenderRaids again, so alarms are rescheduled and bookmarks for ended
                    // raids are pruned.
                    ClientCache.AllianceCache.OwnAllianceData.GetDefenderRaids(d => { });
                });
            }
             _raidBookMarkService.UpdateDefenderRaidBookMarks(defenderRaids);
        }

        /// <summary>
        /// This implementation ignores isWon and message and only drops the bookmark; it is virtual
        /// so a subclass can use them.
        /// </summary>
        protected virtual void HandleRaidOver(Guid targetId, bool isWon, string message)
        {
            _raidBookMarkService.HandleRaidOver(targetId);
        }

        public void Dispose()
        {
            _alliancePushChannel.OnDefenderRelicRaidLost -= HandleRelicRaidLost;
            _alliancePushChannel.OnDefenderRelicRaidWon -= HandleRelicRaidWon;
            _alliancePushChannel.OnDefenderStationRaidLost -= HandleStationRaidLost;
            _alliancePushChannel.OnDefenderStationRaidWon -= HandleStationRaidWon;
        }
    }
}
