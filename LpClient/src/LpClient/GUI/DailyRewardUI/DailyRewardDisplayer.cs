/*
 * Renders the daily reward panel from ClientCache.DailyRewardController whenever the panel is
 * enabled. It fills the batch list, the progress row and fill bar, the claim button state and the
 * explanation text. RedeemReward asks the controller for today's reward. A resource reward is
 * added to the own player locally, plays a collection effect and redraws the panel; a chest reward
 * hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.DailyReward;
using LpClient.Effects;
using LpClient.GameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped._Generic;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using EnumUtils = LpClient.Utility.EnumUtils;

namespace LpClient.GUI.DailyRewardUI
{
	public class DailyRewardDisplayer : MonoBehaviour
	{
		public ListEntries BatchEntries;
		public ListEntries ProgressEntries;

		public AbstractBar ProgressBar;

		public UIButton ClaimButton;
		public UILabel	BarExplainationText;
		public UILabel Header;

		DailyRewardController _controller
		{
			get { return ClientCache.DailyRewardController; }
		}


		DailyRewardEntry _todayEntry;

		void OnEnable()
		{
			Display();
		}


		public void Display()
		{
			if (_controller != null)
			{
				Display(_controller.CurrentRewardBatch, _controller.RewardProgressBar, _controller.CurrentProgressDay);
				
				Header.text = LocalizationManager.Instance.UITexts.DailyRewardHeader;
				ClaimButton.SetText(LocalizationManager.Instance.UITexts.Claim);
			}


		}

		public void Display(IEnumerable<DailyRewardDataBase> batch, IEnumerable<DailyRewardDataBase> progress, int currentDay)
		{

			BatchEntries.DisplayCollection(batch);
			Vector3 localPosition = ProgressEntries.transform.localPosition;
			UIWidget widget = ProgressBar.GetComponent<UIWidget>();
			int total = progress.Count();
			// currentDay is zero-based, so day index 2 of 7 fills 3/7 of the bar.
			ProgressBar.FillRate = (currentDay + 1) / (float)total;
			// Progress entries start one slot right of the bar's left edge and are spaced one slot
			// apart. For example, width 700 and total 7 give a start x of -250 and an interval of
			// 100.
			localPosition.x = ((-widget.width / 2f) + (widget.width / (float)total));
			ProgressEntries.Interval.x = widget.width / (float)total;
			ProgressEntries.transform.localPosition = localPosition;

			ProgressEntries.DisplayCollection(progress);


			// Keeps the last currently-available entry. It is not cleared when none is found, so
			// an earlier entry can remain.
			foreach (ICollectionEntry entry in BatchEntries.GetAllEntries())
			{
				if (entry is DailyRewardEntry)
				{
					DailyRewardEntry res = entry as DailyRewardEntry;
					if (res.Data.Status == DailyRewardStatus.CurrentlyAvailable)
					{
						_todayEntry = res;
					}
				}
			}


			// Claim stays disabled unless some batch reward is currently available.
			ClaimButton.SetIsEnabled(false);

			foreach (DailyRewardDataBase data in batch)
			{
				if (data.Status ==  DailyRewardStatus.CurrentlyAvailable)
				{
					ClaimButton.SetIsEnabled(true);
				}
			}

			string text = LocalizationManager.Instance.DailyReward.BarExplanation;
			// Fills the "Day" placeholder with the one-based day.
			text = StringLogic.ProcessConstantString(text, new Dictionary<string, string>
			{
				{"Day", (currentDay + 1).ToString()}
			});
			BarExplainationText.text = text;
		}

		public void RedeemReward()
		{
			DailyRewardDataBase reward = _controller.GetCurrentDayReward();
			if (reward is DailyResourceRewardData)
			{
				RewardData data = _controller.RedeemResources();
				// Builds a resource group holding only this reward's amount and adds it to the own
				// player locally.
				ResourceGroupCommon common = new ResourceGroupCommon();
				ResourceLogic.GainResource(common, data.RewardType.ToCurrencyType(), data.Amount);
				ClientCache.OwnPlayer.GainResource(common);

				if (_todayEntry != null)
				{		
					// The collection effect plays only when today's entry was found during
					// Display.
					ResourceCollectionEffectController effectController = new ResourceCollectionEffectController(SingletonMonoBehaviourSimple<UiSpawner>.Instance);
					effectController.StartEffect(_todayEntry.CurrencyIcon.transform, data.Amount, data.RewardType.ToCurrencyType(), false, true);
				}
				Display();
			}
			else if (reward is DailyChestRewardData)
			{
				_controller.RedeemChest();
				this.SetState(false);
			}
		}
	}
}
