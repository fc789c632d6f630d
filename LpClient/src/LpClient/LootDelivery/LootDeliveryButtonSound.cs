/*
 * Plays a click sound on the delivery button that depends on the ship it carries. Capture ships
 * play a collect sound for their resource type, and event and raid ships play the general button
 * sound. The LootDeliveryButton on the same GameObject is fetched in Start and read on each click,
 * so the sound follows whatever ship is assigned at click time.
 */
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.LootDelivery
{
	public class LootDeliveryButtonSound : MonoBehaviour
	{
		public Button DeliveryButton;

		private LootDeliveryButton _lootDeliveryButton;

		private void Start()
		{
			_lootDeliveryButton = GetComponent<LootDeliveryButton>();
			// With no button assigned, no listener is added and this component never plays a
			// sound.
			if (DeliveryButton != null)
			{
				DeliveryButton.onClick.AddListener(() =>
				{
					switch (_lootDeliveryButton.Ship.ShipType)
					{
						case LootDeliveryShipType.Capture:
							// Resource types other than these four play nothing.
							switch (_lootDeliveryButton.Ship.ShipResourceType)
							{
								case CommonData.TypeEnums.LootShipType.Credit:
									SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectCredit);
									break;
								case CommonData.TypeEnums.LootShipType.Plastic:
									SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectPlastic);
									break;
								case CommonData.TypeEnums.LootShipType.Alloy:
									SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectAlloy);
									break;
								case CommonData.TypeEnums.LootShipType.Exo:
									SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectExo);
									break;
							}
							break;
						case LootDeliveryShipType.Event:
							SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.GeneraButton);
							break;
						case LootDeliveryShipType.Raid:
							SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.GeneraButton);
							break;
					}
					
				});
			}
		}
	}
}
