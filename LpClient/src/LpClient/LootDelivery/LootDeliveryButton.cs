/*
 * Drives one loot delivery ship's button. Assigning Ship shows the matching loot visual and, for
 * capture ships, the resource icon. While enabled, the button listens for player info changes and
 * re-checks whether collecting is possible: a capture ship is collectible only if the player has
 * free storage for its resource, while event and raid ships always are. Deliver passes the ship to
 * LootDeliveryManager, and DisplayAmountCollected shows a floating number at the button and
 * triggers the ship's collecting effect.
 */
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.LootDelivery
{
    public class LootDeliveryButton : MonoBehaviour
    {
        public Transform CaptureLoot;
        public Transform EventLoot;
        public Transform RaidLoot;

        public CurrencyIcon ResourceIcon;
        public Image ResourceBackground;
        public Button CollectButton;

		private LootDeliveryShip _ship;
		public LootDeliveryShip Ship
		{
			get
			{
				return _ship;
			}
			set
			{
				_ship = value;
				
				// All three visuals are hidden first, so a reassigned or null ship never leaves a
				// stale one visible.
				GameObjectUtils.SetStateAll(false,
					CaptureLoot,
					EventLoot,
					RaidLoot
				);

				if (_ship != null)
				{
					switch (_ship.ShipType)
					{
						case LootDeliveryShipType.Capture:
							CaptureLoot.SetState(true);
							// Only capture ships set the resource icon; for other types it keeps
							// whatever it last showed.
							ResourceIcon.SetIcon(_ship.ShipResourceType.ToCurrencyType());
							break;
						case LootDeliveryShipType.Event:
							EventLoot.SetState(true);
							break;
						case LootDeliveryShipType.Raid:
							RaidLoot.SetState(true);
							break;
					}
				}
			}
		}

	    public FloatingText FloatingText;

	    private FloatingText __floatingText;
	    /// <summary>
	    /// Created on first use from the FloatingText prefab and parented to this button's parent
	    /// with worldPositionStays false, so the prefab's local position, rotation and scale are
	    /// kept relative to that parent.
	    /// </summary>
	    private FloatingText _floatingText
	    {
			get
			{
				if (__floatingText == null)
				{
					// Setup floating text
					__floatingText = Instantiate(FloatingText, Vector3.zero, Quaternion.identity);
					__floatingText.transform.SetParent(transform.parent, false);
				}
				return __floatingText;
			}
	    }

	    private void OnEnable()
	    {
		    Events.AddListener<PlayerInfoChangeEvent>(HandleEvent);
			// Checks right away on enable, since player changes made while disabled were not
			// heard.
			CheckInteractable();
	    }

	    private void OnDisable()
	    {
		    Events.RemoveListener<PlayerInfoChangeEvent>(HandleEvent);
	    }

	    private void HandleEvent(PlayerInfoChangeEvent e)
	    {
		    CheckInteractable();
	    }

	    private void CheckInteractable()
	    {
		    // With no ship assigned, interactability and icon tint are left unchanged.
		    if (Ship != null)
		    {
			    if (Ship.ShipType == LootDeliveryShipType.Capture)
			    {
				    var ownPlayerData = ClientCache.OwnPlayer;
				    var resources = ownPlayerData.GetResources();
				    var maxStorage = ClientCache.OwnBuildingManager.OwnPlayerMaxStorage;
				    // Free space per resource is max storage minus current holdings. Example: max
				    // 1000 with 1000 held gives 0, so the button is disabled; 600 held gives 400,
				    // so it is enabled.
				    IResourceGroup availableStorage = maxStorage - resources;

				    var resourceValue = ResourceLogic.GetResource(availableStorage, Ship.ShipResourceType);
				    CollectButton.interactable = resourceValue > 0;
				    if (CollectButton.interactable)
				    {
					    // The icon takes the button's own normal or disabled color, so its tint
					    // matches the button state.
					    ResourceIcon.SpriteImage.color = CollectButton.colors.normalColor;
				    }
				    else
				    {
					    ResourceIcon.SpriteImage.color = CollectButton.colors.disabledColor;
				    }
			    }
			    else
			    {
					CollectButton.interactable = true;
				    ResourceIcon.SpriteImage.color = CollectButton.colors.normalColor;
			    }
		    }
	    }

	    public void Deliver()
		{
			LootDeliveryManager.Instance.Deliver(Ship);
		}

        public void DisplayAmountCollected(int amountCollected)
		{
			// Format "0" prints the whole number with no group separators.
			_floatingText.DisplayTextAt(transform.position, amountCollected.ToString("0"));
			Ship.DisplayCollectingEffect(amountCollected);
		}
	}
}
