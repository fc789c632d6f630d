/*
 * Keeps the client's record of captured players, bots and loot ships, plus the event and raid
 * loot-ship rewards fetched from the server, in one process-wide instance. InitializeData replaces
 * the capture lists from a server snapshot, requests both reward sets, and subscribes to
 * event-done and raid-done notifications so each set is fetched again afterwards. CapturedData
 * packs the current lists back into a snapshot, and the Remove methods drop single rewards from
 * the local copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat;
using Combat.Network.Requests.AllianceRaid;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.LootDelivery
{
    public class LootDeliveryController
    {
		#region Singleton
		private static readonly LootDeliveryController instance = new LootDeliveryController();

		public static LootDeliveryController Instance
		{
			get
			{
				return instance;
			}
		}
		#endregion

		private List<LootShipCommon> _capturedLootShips = new List<LootShipCommon>();
		public CapturedDataCommon CapturedData
		{
			get
			{
				// Builds fresh arrays on every read, so changing the returned snapshot does not
				// touch these lists.
				return new CapturedDataCommon()
				{
					LootShips = CapturedLootShips.ToArray(),
					BotsCaptureds = _botsCaptured.ToArray(),
					PlayerCaptureds = _playerCaptured.ToArray()
				};
			}
		}

		public List<LootShipCommon> CapturedLootShips
		{
			get
			{
				return _capturedLootShips;
			}
			private set
			{
				_capturedLootShips = value;
			}
		}

		private readonly List<PlayerCapturedCommon> _playerCaptured = new List<PlayerCapturedCommon>();
		private readonly List<BotsCapturedCommon> _botsCaptured = new List<BotsCapturedCommon>();

		/// <summary>
		/// Both dictionaries stay null until a fetch response sets them, and each response replaces
		/// its dictionary wholesale.
		/// </summary>
		public Dictionary<SocialAttackLootShipCommon, EventRewardCommon[]> EventLootData { get; set; }
		public Dictionary<SocialAttackLootShipCommon, RaidLootCommon> RaidLootData { get; set; }

		public RaidLootCommon[] RaidLoots
		{
			get
			{
				return RaidLootData.Values.ToArray();
			}
		}

		public void InitializeData(CapturedDataCommon capturedData)
		{
			_playerCaptured.Clear();
			if (capturedData.PlayerCaptureds != null)
			{
				_playerCaptured.AddRange(capturedData.PlayerCaptureds);
			}

			_botsCaptured.Clear();
			if (capturedData.BotsCaptureds != null)
			{
				_botsCaptured.AddRange(capturedData.BotsCaptureds);
			}

			// The loot-ship list is replaced rather than cleared, so a list obtained earlier from
			// CapturedLootShips no longer tracks the controller.
			CapturedLootShips = new List<LootShipCommon>();
			if (capturedData.LootShips != null)
			{
				CapturedLootShips.AddRange(capturedData.LootShips);
			}

			FetchEventLoot();
			FetchRaidLoot();

			// Each finished event or raid triggers a full re-fetch of its reward set.
			ClientCache.EventCache.OnEventDone += (id, b) =>  FetchEventLoot();
			ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.OnRaidDone += () => FetchRaidLoot();
		}

		public void AddCaptured(PlayerCapturedCommon captured)
		{
			_playerCaptured.Add(captured);
		}

		public void AddCaptured(BotsCapturedCommon captured)
		{
			_botsCaptured.Add(captured);
		}

		public void RemoveRaidLoot(Guid raidId)
		{
			foreach (var raidLoot in RaidLootData)
			{
				// Rewards for the raid are filtered out of every loot ship's array, not just the
				// first match, and an array is rebuilt only when it contains that raid.
				var raidReward = raidLoot.Value.RaidRewards.FirstOrDefault(r => r.RaidId == raidId);
				if (raidReward != null)
				{
					raidLoot.Value.RaidRewards = raidLoot.Value.RaidRewards.Where(r => r.RaidId != raidId).ToArray();
				}
			}
		}

		public void RemoveEventLoot(EventRewardCommon reward)
		{
			// Only the first ship whose rewards contain this reward is updated. A default pair
			// with a null key means no ship matched.
			var eventLoot = EventLootData.FirstOrDefault(e => e.Value.Contains(reward));
			if (eventLoot.Key != null)
			{
				EventLootData[eventLoot.Key] = eventLoot.Value.Where(e => e != reward).ToArray();
			}
		}

		public void FetchRaidLoot()
		{
			// An empty alliance id sends no request, so RaidLootData keeps its previous value.
			if (ClientCache.OwnPlayer.AllianceId != Guid.Empty)
			{
				MessageHandler.Instance.SendOperation(new GetRaidLootShipRewardsRequest((errorCode, lootCommon) =>
				{
					if (lootCommon != null)
					{
						// The error code is not checked; a null list becomes an empty dictionary.
						// ToDictionary throws if two entries share a LootShip.
						RaidLootData = lootCommon.ToDictionary(l => l.LootShip, l => l);
					}
					else
					{
						RaidLootData = new Dictionary<SocialAttackLootShipCommon, RaidLootCommon>();
					}
				}));
			}
		}
		private void FetchEventLoot()
		{
			MessageHandler.Instance.SendOperation(new GetEventLootShipRewardsRequest((s1, eventLootShipRewardsCommons) =>
			{
				if (eventLootShipRewardsCommons != null)
				{
					// As with raid loot, only a null list is handled, which yields an empty
					// dictionary, and duplicate LootShip keys make ToDictionary throw.
					EventLootData = eventLootShipRewardsCommons.ToDictionary(l => l.LootShip, l => l.EventRewards);
				}
				else
				{
					EventLootData = new Dictionary<SocialAttackLootShipCommon, EventRewardCommon[]>();
				}
			}));
		}
	}
}
