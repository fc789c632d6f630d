/*
 * Shows one daily reward's icon and a new-reward marker, and remembers in persistent storage
 * whether the reward was viewed. The storage key is a constant plus the server year and day of
 * year, so the viewed flag starts fresh on each server day.
 */
using Common.Constants;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.DailyReward;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.UIRevamped;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GUI.DailyRewardUI
{
	public class DailyRewardButton : MonoBehaviour
	{
		public Transform NewRewardContainer;
		public CurrencyIcon CurrencyIcon;
		public ChestTypeIcons ChestIcon;

		public const string VIEWED_DAY_KEY = "DailyRewardViewedDay";

		string ViewedKey
		{
			get
			{
				// The suffix comes from GetDate; for example, day of year 45 makes the key end in
				// "_45".
				return VIEWED_DAY_KEY + GetDate();
			} 
		}
		
		public void SetReward(DailyRewardDataBase reward)
		{
			CurrencyIcon.SetState(false);
			ChestIcon.SetState(false);


			// Both icons are hidden first and only the matching one is shown; any other reward
			// type shows neither.
			if (reward is DailyChestRewardData)
			{
				DailyChestRewardData res = reward as DailyChestRewardData;
				ChestIcon.SetChestType(res.ChestType);
				ChestIcon.SetState(true);
			}


			if (reward is DailyResourceRewardData)
			{
				DailyResourceRewardData res = reward as DailyResourceRewardData;
				CurrencyIcon.SetIcon(res.RewardType.ToCurrencyType());
				CurrencyIcon.SetState(true);
			}

			bool showCompleted = PersistentData.LoadData<bool>(ViewedKey);
			// The marker appears only if today's key is not marked viewed and the reward is
			// currently available.
			NewRewardContainer.SetState(!showCompleted && reward.Status == DailyRewardStatus.CurrentlyAvailable);
		}

		public void SetRewardViewed()
		{
			PersistentData.SaveData(ViewedKey, true);
			NewRewardContainer.SetState(false);
		}

		public void UnSetRewardViewed()
		{
			// Does not show the marker itself; the next SetReward shows it again if the reward is
			// available.
			PersistentData.SaveData(ViewedKey, false);
		}

		string GetDate()
		{
			return ServerTime.UtcNow.Year + "_" + ServerTime.UtcNow.DayOfYear;	
		}
	}
}
