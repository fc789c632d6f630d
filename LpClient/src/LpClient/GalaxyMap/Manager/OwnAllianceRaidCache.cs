/*
 * Tracks the raids the own alliance is attacking, and keeps map bookmarks and alarms in step with
 * them. GetAttackerRaid fetches the raids, then Initialize replaces the list, then the first
 * raid's participant record is fetched once and cached before its latest attack is fetched. Each
 * unfinished raid gets a bookmark and an alarm at start time plus raid length. When the alarm
 * fires, the raid is marked completed, OnRaidDone runs, its bookmark is removed, and
 * OnRaidTimeOver receives the target id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests.AllianceRaid;
using Common.Configurations;
using Common.Constants;
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameSystems;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager
{
	public class OwnAllianceRaidCache
	{
		private readonly Guid _allianceId;
		private readonly List<AllianceRaidCommon> _attackerRaids = new List<AllianceRaidCommon>();
		private readonly Dictionary<Guid, RaidParticipantCommon> _raidParticipants = new Dictionary<Guid, RaidParticipantCommon>();
		public Action<Guid> OnRaidTimeOver = _ => { };
		public Action OnRaidDone = () => { };

		public OwnAllianceRaidCache(Guid allianceId)
		{
			_allianceId = allianceId;
		}

		public RaidAttackCommon RaidAttack { get; set; }

		/// <summary>
		/// The first stored raid, or null when none are stored.
		/// </summary>
		public AllianceRaidCommon AttackerRaid { get { return _attackerRaids.FirstOrDefault(); } }

		public RaidParticipantCommon GetRaidParticipant(Guid raidId)
		{
			// Returns null when no participant record has been cached for raidId.
			return _raidParticipants.ContainsKey(raidId) ? _raidParticipants[raidId] : null;
		}

		public void Initialize(AllianceRaidCommon[] updatedRaids)
		{
			// A null list leaves the current raids, alarms and bookmarks untouched.
			if (updatedRaids == null)
			{
				return;
			}

			// The query is deferred and runs during the foreach, while _attackerRaids still holds
			// the previous raids. As a result, only raids missing from updatedRaids lose their
			// alarm and bookmark.
			var nonExistingAttackerRaids = _attackerRaids.Where(currentRaid => !updatedRaids.Any(updatedRaid => updatedRaid.AllianceRaidId == currentRaid.AllianceRaidId));
			foreach (var nonExistingAttackerRaid in nonExistingAttackerRaids)
			{
				RemoveAlarm(nonExistingAttackerRaid.TargetId);
				RemoveMapBookmark(nonExistingAttackerRaid.TargetId);
			}
            _attackerRaids.Clear();

			var newlyAddedAttackerRaids = updatedRaids.Where(updatedRaid => !_attackerRaids.Any(currentRaid => updatedRaid.AllianceRaidId == currentRaid.AllianceRaidId));
			foreach (var newlyAddedAttackerRaid in newlyAddedAttackerRaids)
			{
				AddRaids(newlyAddedAttackerRaid);
			}
			_attackerRaids.AddRange(updatedRaids);
		}

		public void AddRaids(AllianceRaidCommon allianceRaidCommon)
		{
			AddMapBookmark(allianceRaidCommon);
			AddAlarm(allianceRaidCommon);
		}

		/// <summary>
		/// Raids that are already completed are skipped, so OnRaidDone fires once per raid. Only
		/// the bookmark is removed here; an alarm that fired has already run.
		/// </summary>
		public void MarkAttackerRaidCompleted(Guid targetId)
		{
			foreach (var attackerRaid in _attackerRaids.Where(raid => raid.TargetId == targetId))
			{
				if (!attackerRaid.IsCompleted)
				{
					attackerRaid.IsCompleted = true;
					OnRaidDone.Invoke();
					RemoveMapBookmark(targetId);
				}
			}
        }

        public void GetAttackerRaid(Action callBack)
		{
            // Every branch ends in exactly one callBack call: no raid, a cached participant, a
            // fetched participant, or a null participant.
            MessageHandler.Instance.SendOperation(new GetRaidsAttackerRequest(_allianceId,(short statusCode, AllianceRaidCommon[] attackerRaids) =>
            {
                Initialize(attackerRaids);
                if (AttackerRaid != null)
                {                    
					if (_raidParticipants.ContainsKey(AttackerRaid.AllianceRaidId))
					{
                        GetLatestAllianceAttack(callBack);
					    return;
					}
					// The participant record is requested only when none is cached for this raid,
					// and the latest attack is fetched only once a record exists.
					MessageHandler.Instance.SendOperation(new GetRaidParticipantRequest(AttackerRaid.AllianceRaidId, (statusCode1, raidParticipantCommon) =>
					{    
						if (raidParticipantCommon != null)
						{
							_raidParticipants.Add(AttackerRaid.AllianceRaidId, raidParticipantCommon);
                            GetLatestAllianceAttack(callBack);
						}
						else
						{
							callBack.Invoke();
						}
					}));
                }
                else
                {
                    callBack.Invoke();
                }
            }));
		}

		private void GetLatestAllianceAttack(Action callBack)
		{
            MessageHandler.Instance.SendOperation(new GetLatestAllianceAttack(AttackerRaid.AllianceRaidId, (statusCode1, raidAttack) =>
            {
                RaidAttack = raidAttack;
                callBack.Invoke();
            }));
        }

        /// <summary>
        /// Only the raid list, alarms and bookmarks are cleared; _raidParticipants and RaidAttack
        /// keep their values.
        /// </summary>
        public void Clear()
        {
            foreach (var raid in _attackerRaids)
            {
                RemoveAlarm(raid.TargetId);
                RemoveMapBookmark(raid.TargetId);
            }
            _attackerRaids.Clear();
        }

		private void AddAlarm(AllianceRaidCommon allianceRaidCommon)
		{
			if (allianceRaidCommon.IsCompleted)
            {
                return;
            }

			// With RaidLengthSeconds 3600, the alarm fires one hour after StartTime.
			var time = allianceRaidCommon.StartTime + TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds);
            // The alarm is keyed by TargetId, which is the key RemoveAlarm uses to cancel it.
            SingletonMonoBehaviourSimple<AlarmService>.Instance.ScheduleAlarm(allianceRaidCommon.TargetId, time, () =>
            {
                MarkAttackerRaidCompleted(allianceRaidCommon.TargetId);
				OnRaidTimeOver(allianceRaidCommon.TargetId);
			});
		}

		private void RemoveAlarm(Guid targetId)
		{
            SingletonMonoBehaviourSimple<AlarmService>.Instance.RemoveAlarm(targetId);
		}

		/// <summary>
		/// Completed raids get no bookmark. As in AddAlarm, this makes AddRaids do nothing for
		/// them.
		/// </summary>
		private void AddMapBookmark(AllianceRaidCommon allianceRaidCommon)
		{
			if (allianceRaidCommon.IsCompleted)
			{
				return;
			}

            SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.AddGalaxyBookmark(GalaxyBookmarkType.Raid, allianceRaidCommon.ClusterId, (byte)allianceRaidCommon.AreaId, allianceRaidCommon.TargetId, startRepeatableNotification: true);			
		}

		private void RemoveMapBookmark(Guid targetId)
		{
            SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(targetId);
        }
	}
}
