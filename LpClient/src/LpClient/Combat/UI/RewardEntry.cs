/*
 * Displays one reward as a list entry. DisplayData accepts a RewardData or a
 * CurrencyInfoEntryData, converting the latter's currency type to a reward type, and throws
 * NotSupportedException for any other type. Display stores the amount and type, writes the amount,
 * sets the icon and shows the explanation bubble for that type.
 */
using System;
using CommonData;
using CommonData.TypeEnums;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class RewardEntry : MonoBehaviour, ICollectionEntry
	{
		public RewardIcon RewardIcon;
		public UILabel TextLabel;

		public Transform ExplainationBubbleContainer;
		public UILabel ExplainationMessage;

		public int Amount{ get; private set; }
		public RewardType Type { get; private set; }

		public void DisplayData(object o)
		{
			if (o is RewardData)
			{
				var dataObject = (RewardData) o;
				Display(dataObject.Amount, dataObject.RewardType);
			}
			else if (o is CurrencyInfoEntryData)
			{
				var dataObject = (CurrencyInfoEntryData) o;
				Display(dataObject.Amount, dataObject.Type.ToRewardType());
			}
			else
			{
				// A null o matches neither is check, so the o.GetType() call here throws a
				// NullReferenceException instead.
				throw new NotSupportedException("Type " + o.GetType() + " is not supported!");
			}
		}

		void Display(int amount, RewardType type)
		{
			Type = type;
			Amount = amount;

			TextLabel.text = amount.ToString();

			// Falls back to the first RewardIcon among the children; if there is none, the icon is
			// skipped but the amount and bubble still update.
			if (RewardIcon == null)
			{
				RewardIcon = GetComponentInChildren<RewardIcon>();
			}
			if (RewardIcon != null)
			{
				RewardIcon.SetIcon(type);
			}

			SetExplainationText(type);
		}

		void SetExplainationText(RewardType type)
		{
			ExplainationMessage.text = LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(type);
			ExplainationBubbleContainer.SetState(true);
		}
	}
}
