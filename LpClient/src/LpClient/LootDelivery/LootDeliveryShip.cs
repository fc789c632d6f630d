/*
 * Holds the state of one pooled loot ship: its delivery kind, its resource type, its id and the
 * button that LootDeliveryManager links to it when the ship spawns. The manager sets every field
 * on each spawn, because a reused pool object keeps its old values. The ship can also play a
 * resource-collection effect at its own position.
 */
using UnityEngine;
using System;
using CommonData.TypeEnums;
using LpClient.Effects;
using LpClient.Utility;

namespace LpClient.LootDelivery
{
	/// <summary>
	/// Base class for all loot ships in the game. (Events, countdown, raids)
	/// </summary>
	public class LootDeliveryShip : MonoBehaviour
	{
		public LootDeliveryButton DeliveryButton { get; set; }
		public LootDeliveryShipType ShipType;
		public LootShipType ShipResourceType;
        public Guid Id;

        public GameObject CollectingEffectPrefab;
		
		/// <summary>
		/// A new spawner object is made at the ship's position for each call and given this ship's
		/// effect prefab. The resource type is converted to a currency type for the effect.
		/// </summary>
		public void DisplayCollectingEffect(int amount)
		{
			var go = new GameObject("CollectingEffectSpawner");
			go.transform.position = transform.position;
			var resourceCollectionCffectSpawner = go.AddComponent<ResourceCollectionEffectSpawner>();
			resourceCollectionCffectSpawner.CurrencyEffectConfig.CollectionEffect = CollectingEffectPrefab;
            resourceCollectionCffectSpawner.StartEffect(amount, ShipResourceType.ToCurrencyType());
		}
	}
}
