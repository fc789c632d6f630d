/*
 * Plays a collect sound on each click of CollectButton, chosen from the currency type shown by the
 * ResourceCollectionPopup on the same GameObject.
 */
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.BuildingSystem.UI
{
	using UnityEngine.UI;
	using CommonData.TypeEnums;
	public class ResourceCollectionPopupSound : MonoBehaviour
	{
		public Button CollectButton;

		private ResourceCollectionPopup _popup;

		private void Start()
		{
			_popup = GetComponent<ResourceCollectionPopup> ();
			CollectButton.onClick.AddListener (() => {
				// The type is read at click time, so a popup whose icon has changed plays the
				// current currency's sound; types not listed play nothing.
				switch(_popup.Icon.CurrentType)
				{
				case CurrencyType.Scrap:
					SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectCredit);
					break;
				case CurrencyType.Plastic:
					SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectPlastic);
					break;
				case CurrencyType.Alloy:
					SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectAlloy);
					break;
				case CurrencyType.Exo:
					SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectExo);
					break;
				default:
					break;
				}
			});
		}
	}

}
