/*
 * Shows and hides the loot ships around the player's own planet, and a pooled world-space button
 * follows each ship. There are three kinds of ship: one capture ship per resource type, which
 * brings resources gathered over time, one event ship and one raid ship, which bring chests. Spawn
 * and despawn decisions come from data in LootDeliveryController. Delivering a capture ship fires
 * CollectOverTimeLootEvent, and its callback credits the loot and rechecks the ships. Event and
 * raid ships open reward displays, and each claimed reward fires StartRedeemingChestEvent, whose
 * callback despawns the ship once no unredeemed rewards remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.ChestReward;
using LpClient.Effects;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.LootDelivery.LootDeliveryEvents;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped.EventReward;
using LpClient.UIRevamped.RaidReward;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using Mathf = UnityEngine.Mathf;
using UnityEngine;
using Object = UnityEngine.Object;

using Combat.Network.Requests.Player;


namespace LpClient.LootDelivery
{
	/// <summary>
	/// Controls the spawn and despawn of different lootship objects
	/// </summary>
	public class LootDeliveryManager : SingletonMonobehaviourAwake<LootDeliveryManager>
	{
		public GameObject LootShipPrefab;
		public GameObject LootDeliveryButtonPrefab;

		public Transform WorldSpaceRoot;

		public EventRewardDisplayer EventReward;
		public RaidRewardDisplayer RaidReward;
		
		/// <summary>
		/// Recomputed on every read. Player and bot captures are merged, and each capture's loot is
		/// measured from the last delivery time of its resource type. A type with no ship record
		/// uses the current server time as its last delivery.
		/// </summary>
		private IResourceGroup CapturedlootResourceGroup
		{
			get
			{
				IResourceGroup lootResourceGroup = new ResourceGroupCommon() {Credit = 0, Plastic = 0, Alloy = 0, Exo = 0};
				var listOfCaptured = new List<ICapturedData>();
				var capturedData = LootDeliveryController.Instance.CapturedData;
				var listOfLootShip = LootDeliveryController.Instance.CapturedLootShips;

				if (capturedData != null) {
					if (capturedData.PlayerCaptureds != null) {
						listOfCaptured.AddRange(capturedData.PlayerCaptureds);
					}

					if (capturedData.BotsCaptureds != null) {
						listOfCaptured.AddRange(capturedData.BotsCaptureds);
					}
				}
				

				Dictionary<LootShipType, LootShipCommon> lsc = new Dictionary<LootShipType, LootShipCommon>();

				// Distinct drops enum values that repeat through aliased names; Dictionary.Add
				// would throw on a duplicate key.
				foreach (LootShipType shipType in Enum.GetValues(typeof(LootShipType)).Cast<LootShipType>().Distinct()) 
				{
					LootShipCommon common = listOfLootShip.FirstOrDefault(m => m.LootShipType == (int)shipType);
					if (common != null) {
						lsc.Add(shipType, common);
					} else {
						lsc.Add(shipType, new LootShipCommon{
							LootShipType = (int)shipType,
							LastDelivered = ServerTime.UtcNow
						});
	                }
				}

				foreach (var data in listOfCaptured) {
					int lootAmount = LootCalculator.GetLootFromCaptured(data, ServerTime.UtcNow, lsc[(LootShipType)data.CaptureLootType].LastDelivered);
					ResourceLogic.GainResource(lootResourceGroup, (LootShipType)data.CaptureLootType, lootAmount);
				}

				return lootResourceGroup;
			}
		}

		/// <summary>
		/// Holds one slot per resource type, and a null value means no capture ship is shown for
		/// that type. SpawnShip reads a slot with the indexer, so the slots must be added by
		/// InitializeLootship first.
		/// </summary>
		private readonly Dictionary<LootShipType, GameObject> _activeCaptureLootShip = new Dictionary<LootShipType, GameObject>();
		private GameObject _eventLootShip;
		private GameObject _raidLootShip;

        GenericPool _lootShipPool;
		GenericPool _lootButtonPool;

		/// <summary>
		/// The Count check makes this idempotent: the four slots and both pools are created only on
		/// the first enable. Buttons made by the button pool are parented to WorldSpaceRoot.
		/// </summary>
		private void InitializeLootship()
		{
			if (_activeCaptureLootShip.Count == 0)
			{
				_activeCaptureLootShip.Add(LootShipType.Credit, null);
				_activeCaptureLootShip.Add(LootShipType.Alloy, null);
				_activeCaptureLootShip.Add(LootShipType.Exo, null);
				_activeCaptureLootShip.Add(LootShipType.Plastic, null);

				_lootShipPool = new GenericPool(() => Instantiate(LootShipPrefab, Vector3.zero, Quaternion.identity));
		        _lootButtonPool = new GenericPool(() => {
					var spawned = Instantiate(LootDeliveryButtonPrefab, Vector3.zero, Quaternion.identity);
					spawned.transform.SetParent(WorldSpaceRoot, false);
					return spawned;
				});
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Returns null for a type with no slot and for a slot whose ship is not active.
		/// </summary>
		public GameObject GetLootShip(LootShipType type)
		{
			if (_activeCaptureLootShip.ContainsKey(type))
			{
                return _activeCaptureLootShip[type];
			}
			else
			{
				return null;
			}
		}

		void OnEnable()
		{
			// Ships are set up only when the selected galaxy object is the player's own.
			// Initialization must come first, because SpawnShip does nothing while the ship pool
			// is null.
			if (CurrentSelectedNewGalaxyObjectCommon.TargetId == OwnPlayer.Id)
			{
				InitializeLootship();
				
                UpdateCaptureLootShips();
                FetchRaidLoot();
                FetchEventLoot();
            }
        }

		public void Deliver(LootDeliveryShip ship)
		{
			// A capture ship is claimed and removed at once. Event and raid ships only open their
			// reward display and stay until every reward they carry has been claimed.
			switch (ship.ShipType) {
				case LootDeliveryShipType.Capture:
                    ClaimReward(ship);
                    DespawnShip(ship.gameObject);
					break;
				case LootDeliveryShipType.Event:
                    EventReward.SetState(true);
					break;
				case LootDeliveryShipType.Raid:
                    RaidReward.SetState(true);
					break;
			}
		}

		/// <summary>
		/// The loot is clamped to the free storage. For example, with max 1000 and current 900 the
		/// room is 100, so 250 gathered loot becomes 100.
		/// </summary>
		private void ClaimReward(LootDeliveryShip ship)
		{
			IResourceGroup currentResources = OwnPlayer.GetResources();
			ResourceGroupCommon maxResources = OwnBuildingManager.OwnPlayerMaxStorage;

            IResourceGroup resourceRoom = maxResources - currentResources;

            int room = ResourceLogic.GetResource(resourceRoom, ship.ShipResourceType);
            int lootAmount = ResourceLogic.GetResource(CapturedlootResourceGroup, ship.ShipResourceType);
			lootAmount = Mathf.Min(lootAmount, room);

			// The collected amount is shown only when something will be gained.
			if (lootAmount != 0) {
				ship.DeliveryButton.DisplayAmountCollected(lootAmount);
			}

			// The callback credits the clamped amount, sets LastDelivered to now for every local
			// ship record of this type so the timer restarts, and then rechecks which capture
			// ships should be shown.
			var collectOverTimeLootEvent = new CollectOverTimeLootEvent(ship.ShipResourceType, ship.Id, (bool b) =>
			{
                var lootToGain = new ResourceGroupCommon();
				ResourceLogic.GainResource(lootToGain, ship.ShipResourceType, lootAmount);

				List<LootShipCommon> listOfLootShip = LootDeliveryController.Instance.CapturedLootShips;
				foreach (var common in listOfLootShip) {
					if (common.LootShipType == (int)ship.ShipResourceType) {
						common.LastDelivered = ServerTime.UtcNow;
					}
				}

                OwnPlayer.GainResource(lootToGain);
                UpdateCaptureLootShips();
            });
            Events.Fire(collectOverTimeLootEvent);
		}

		/// <summary>
		/// The ship that owns this reward is found by scanning every ship's reward array, and the
		/// last match wins. A reward that belongs to no ship is ignored.
		/// </summary>
		public void ClaimReward(EventRewardCommon data)
		{
            SocialAttackLootShipCommon socialAttackLootShip = null;

            var eventLootData = LootDeliveryController.Instance.EventLootData;
			foreach (var kvp in eventLootData) {
                if (kvp.Value != null &&
                    kvp.Value.Contains(data)) {
                    socialAttackLootShip = kvp.Key;
                }
            }

            if (socialAttackLootShip != null) {
                // The callback replaces the array with a copy that lacks this reward, and then
                // hides the event ship once GetCount finds no unredeemed chest left.
                var collectEventLootEvent = new StartRedeemingChestEvent(socialAttackLootShip.LootShipId, data.ChestCommon, ChestSourceType.Event, ServerTime.UtcNow, () => {
                    var eventLootDataNew = new List<EventRewardCommon>(eventLootData[socialAttackLootShip]);
                    eventLootDataNew.Remove(data);
                    eventLootData[socialAttackLootShip] = eventLootDataNew.ToArray();

                    if (GetCount(eventLootData) <= 0) {
                        DespawnShip(_eventLootShip);
                    }
                });
                Events.Fire(collectEventLootEvent);

                // The controller drops the reward right after the event fires, separately from the
                // local array edit in the callback.
                LootDeliveryController.Instance.RemoveEventLoot(data);
            } else {
                return;
            }
        }

        public void ClaimReward(RaidRewardCommon data)
        {
			SocialAttackLootShipCommon socialAttackLootShip = null;

			// The chest type follows whether the raid was won. PlanetLevel is copied only when a
			// ship holding this reward is found.
			ChestCommon chestData = new ChestCommon {
				ChestId = data.ChestId,
				ChestType = data.Won ? ChestType.RaidWinner : ChestType.RaidLoser,
				IsRedeemed = data.IsRedeemed
			};

			var raidLootData = LootDeliveryController.Instance.RaidLootData;
			foreach (var kvp in raidLootData) {
				if (kvp.Value.RaidRewards.Contains(data)) {
					socialAttackLootShip = kvp.Key;
					chestData.PlanetLevel = data.PlanetLevel;
                }
			}

			// The callback removes this reward from the ship's list and hides the raid ship once
			// GetCount finds no countable reward left.
			var startRedeemingChestEvent = new StartRedeemingChestEvent(socialAttackLootShip.LootShipId, data.AlliancePoints, data.AllianceCredit, chestData, ChestSourceType.Raid, ServerTime.UtcNow, () =>
			{
				var raidLootDataNew = new List<RaidRewardCommon>(raidLootData[socialAttackLootShip].RaidRewards);
				raidLootDataNew.Remove(data);
				raidLootData[socialAttackLootShip].RaidRewards = raidLootDataNew.ToArray();

				if (GetCount(raidLootData) <= 0)
				{
					DespawnShip(_raidLootShip);
				}
			});
			Events.Fire(startRedeemingChestEvent);

			LootDeliveryController.Instance.RemoveRaidLoot(data.RaidId);
		}

		/// <summary>
		/// Shows the raid ship while any unexpired, unredeemed raid reward exists and hides it
		/// otherwise. When the data is null, nothing changes.
		/// </summary>
		public void FetchRaidLoot()
		{
			if (LootDeliveryController.Instance.RaidLootData != null)
			{
				// SpawnShip does nothing if a raid ship is already shown, so calling this again
				// does not make duplicates.
				if (GetCount(LootDeliveryController.Instance.RaidLootData) > 0)
				{
					SpawnShip(LootDeliveryShipType.Raid);
				}
				else
				{
					DespawnShip(_raidLootShip);
				}
			}
		}

        /// <summary>
        /// Shows or hides the event ship by the same rule as FetchRaidLoot, with unredeemed event
        /// chests as the count.
        /// </summary>
        public void FetchEventLoot()
        {
		    if (LootDeliveryController.Instance.EventLootData != null)
		    {
		        if (GetCount(LootDeliveryController.Instance.EventLootData) > 0)
		        {
			        SpawnShip(LootDeliveryShipType.Event);
                }
		        else
		        {
                    DespawnShip(_eventLootShip);
                }
            }
        }

        /// <summary>
        /// For each resource type, a capture ship is spawned only when the computed loot is above 1
        /// and a full delivery interval has passed since LastDelivered. For example, with a
        /// 60-minute interval, a ship last delivered 45 minutes ago stays hidden.
        /// </summary>
        void UpdateCaptureLootShips()
        {
            var capturedData = LootDeliveryController.Instance.CapturedData;
            var listOfLootShip = LootDeliveryController.Instance.CapturedLootShips;
            if (capturedData != null && listOfLootShip != null) {
                var deliveryTimeSpan = TimeSpan.FromMinutes(Conf.Instance.LootSystemConstant.LootShipDeliveryIntervalMinutes);

				foreach (LootShipType lootShipType in Enum.GetValues(typeof(LootShipType))) {
                    LootShipCommon lootShipCommon = listOfLootShip.FirstOrDefault(common => common.LootShipType == (int)lootShipType);

                    if ((ResourceLogic.GetResource(CapturedlootResourceGroup, lootShipType) > 1) &&
                       (lootShipCommon != null && lootShipCommon.LastDelivered + deliveryTimeSpan <= ServerTime.UtcNow)) {
                        int lootAmount = ResourceLogic.GetResource(CapturedlootResourceGroup, lootShipType);
                        SpawnShip(LootDeliveryShipType.Capture, lootShipType, new Guid());
                    }
                }
            }
        }

        /// <summary>
        /// The button and the ship go back to their pools, and the matching slot is cleared so
        /// SpawnShip can fill it again. A null object, or one without a LootDeliveryShip component,
        /// is ignored.
        /// </summary>
        public void DespawnShip(GameObject shipObject)
		{
			if (shipObject != null)
			{
				var ship = shipObject.GetComponent<LootDeliveryShip>();
				if (ship != null)
				{
					ship.DeliveryButton.SetState(false);
					_lootButtonPool.Despawn(ship.DeliveryButton.gameObject);
					shipObject.SetState(false);
					_lootShipPool.Despawn(shipObject);

					//destroy local instances
					if (ship.ShipType == LootDeliveryShipType.Event)
					{
						_eventLootShip = null;
					}
					else if (ship.ShipType == LootDeliveryShipType.Raid)
					{
						_raidLootShip = null;
					}
					else if (ship.ShipType == LootDeliveryShipType.Capture)
					{
						 _activeCaptureLootShip[ship.ShipResourceType] = null;
					}
				}
			}
		}

		/// <summary>
		/// Used for event and raid ships, where the resource type only matters for the initial
		/// position, which is overwritten.
		/// </summary>
		void SpawnShip(LootDeliveryShipType shipType)
		{
            SpawnShip(shipType, LootShipType.Credit, new Guid());
		}

        void SpawnShip(LootDeliveryShipType shipType, LootShipType resourceType, Guid id)
		{
			if (LootShipPrefab != null && _lootShipPool != null)
			{
				// Allows one ship per slot: a type whose slot is filled is skipped.
				if ((shipType == LootDeliveryShipType.Raid && _raidLootShip == null) ||
				    (shipType == LootDeliveryShipType.Event && _eventLootShip == null) ||
				    (shipType == LootDeliveryShipType.Capture && _activeCaptureLootShip[resourceType] == null))
				{
					float radius = Conf.Instance.PlanetConstant.AsteroidRingRadius;
					// Ships sit 3 units below the asteroid ring. The event ship is at x 0 and the
					// raid ship at x 3, and a capture ship at x = -3 * type - 3, so a type whose
					// value is 2 is placed at x -9.
					Vector3 position = new Vector3(((int)resourceType * -3) - 3, -radius - 3);
					
					var lootShip = _lootShipPool.Spawn();

					if (shipType == LootDeliveryShipType.Event)
					{
						position = new Vector3(0, -radius - 3, 0);
                        _eventLootShip = lootShip;
					}
					else if(shipType == LootDeliveryShipType.Raid)
					{
						position = new Vector3(3, -radius - 3, 0);
						_raidLootShip = lootShip;
					}
					else if (shipType == LootDeliveryShipType.Capture)
					{
						position = new Vector3(((int)resourceType * -3) - 3, -radius - 3);
						_activeCaptureLootShip[resourceType] = lootShip;
					}

                    lootShip.transform.position = position;
					lootShip.transform.parent = transform;

					var shipScript = lootShip.GetComponent<LootDeliveryShip>();
					shipScript.ShipType = shipType;
					shipScript.ShipResourceType = resourceType;
					shipScript.Id = id;
					shipScript.SetState(true);

					AssignButton(shipScript);
				}
			}
		}

		/// <summary>
		/// The pooled button is linked to the ship in both directions and set to follow the ship's
		/// transform in world-space UI.
		/// </summary>
		void AssignButton(LootDeliveryShip ship)
		{
			if (ship != null && LootDeliveryButtonPrefab != null)
			{
				var button = _lootButtonPool.Spawn();
                var lootButton = button.GetComponent<LootDeliveryButton>();

				ship.DeliveryButton = lootButton;
				lootButton.GetComponent<TransformFollowing>().Target = ship.transform;
                lootButton.Ship = ship;

				lootButton.SetState(true);
			}
		}

        /// <summary>
        /// Counts unredeemed chests across all ships. Null arrays are skipped, and an empty
        /// dictionary gives 0.
        /// </summary>
        int GetCount(Dictionary<SocialAttackLootShipCommon, EventRewardCommon[]> eventLoots) {
			int count = 0;
            foreach (var kvp in eventLoots) {
                if (kvp.Value != null) {
	                if (kvp.Value.Length > 0)
	                {
		                foreach (var eventReward in kvp.Value)
		                {
			                if (!eventReward.ChestCommon.IsRedeemed)
							{
								count++;
							}
		                }
	                }
                }
            }
			return count;
        }

		/// <summary>
		/// Counts unredeemed raid rewards, but only for ships that have not expired. With a
		/// 60-minute expiration, a ship started 30 minutes ago counts and one started 90 minutes
		/// ago does not.
		/// </summary>
		int GetCount(Dictionary<SocialAttackLootShipCommon, RaidLootCommon> raidLoots)
		{
			int count = 0;
			foreach (var kvp in raidLoots)
			{
				if (kvp.Value != null)
				{
					var allianceRaidRewardConstant = Conf.Instance.AllianceRaidRewardConstant;
					SocialAttackLootShipCommon lootShip = kvp.Key;
					TimeSpan cooldown = TimeSpan.FromMinutes(allianceRaidRewardConstant.RaidLootShipExpirationTimeMinutes);
					if (lootShip.StartTime + cooldown > ServerTime.UtcNow && kvp.Value.RaidRewards != null)
					{
						count += kvp.Value.RaidRewards.Count(raidloot => !raidloot.IsRedeemed);
					}
				}
			}
			return count;
		}
    }
}
