/*
 * Shows a popup with a message and an amount after a purchase is redeemed, and calls a callback
 * when confirmed. The popup is created on first access of Instance, from a prefab loaded from
 * Resources and spawned through the UiSpawner. The instance is then cached.
 */
using System;
using LpClient.Audio;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class RedeemPurchaseDisplayer : MonoBehaviour
    {


		private static RedeemPurchaseDisplayer _instance;

		public static RedeemPurchaseDisplayer Instance
		{
			get
			{
				// Unity's null check is also true once the cached popup object has been destroyed,
				// so a new one is spawned.
				if (_instance == null)
				{
					GameObject prefab = Resources.Load("Prefabs/RedeemPurchasePopup") as GameObject;
					GameObject popup = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.SpawnUiPrefab(prefab, true);
					
					_instance = popup.GetComponent<RedeemPurchaseDisplayer>();
				}
				return _instance;
			}
		}

		public UILabel MessageLabel;
		public UILabel AmountLabel;
		protected Action ConfirmCallBack;
		


		public void ShowRedeemPurchasePopup(string msg, int amount, Action callBack)
		{
			// The "0" format prints the integer with no digit grouping, for example 12500 as
			// "12500".
			ShowRedeemPurchasePopup(msg, amount.ToString("0"), callBack);
		}


		public void ShowRedeemPurchasePopup(string msg, string amount, Action callBack)
		{

			
			MessageLabel.text = msg;
			AmountLabel.text = amount;
			ConfirmCallBack = callBack;
			gameObject.SetState(true);
			AudioManager.Instance.PlaySound(SoundName.CombatVictory);
			
		}

		public virtual void Confirm()
		{
			
			// The popup is hidden before the callback, so a callback that reopens it is left
			// visible. A missing callback is allowed.
			gameObject.SetState(false);

			if(ConfirmCallBack != null)
			{
				ConfirmCallBack();
			}
			
		}
    }
}
