/*
 * Drives a resource collect popup with two buttons that share one click callback. SetCollectable
 * toggles both buttons' interactable flag and state together. Whenever the main button's active
 * state changes, Update tints the currency icon and sets the background alpha from the button's
 * normal or disabled color.
 */
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.NewInputSystem;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LpClient.BuildingSystem.UI
{
	public class ResourceCollectionPopup : MonoBehaviour
	{
		public Button button;
		public Button ButtonDiagonal;
		public CurrencyIcon Icon;
		public Image Background;
			
		/// <summary>
		/// Starts true, so a button that is active from the start keeps its original tint until it
		/// is first turned off.
		/// </summary>
		private bool _lastState = true;
		
		private void Update()
		{
			if (button.gameObject.activeSelf != _lastState)
			{
				var enabled = button.gameObject.activeSelf;
				if (enabled)
				{
					Icon.SpriteImage.color = button.colors.normalColor;

					var color=Background.color;
					color.a = button.colors.normalColor.a;
					Background.color = color;

				}
				else
				{
					Icon.SpriteImage.color = button.colors.disabledColor;

					var color=Background.color;
					color.a = button.colors.disabledColor.a;
					Background.color = color;
				}

				_lastState = button.gameObject.activeSelf;

			}

		}

		public void RegisterCollect(UnityAction callBack)
		{
			button.onClick.AddListener(callBack);
			ButtonDiagonal.onClick.AddListener(callBack);
		}

		public void SetCollectable(bool collectable)
		{
			button.interactable = collectable;
			button.SetState(collectable);
			ButtonDiagonal.interactable = collectable;
			ButtonDiagonal.SetState(collectable);
		}
	}
}
