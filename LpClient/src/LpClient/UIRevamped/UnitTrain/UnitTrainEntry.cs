/*
 * One row of the training panel for a single unit type. DisplayData writes the icons, counts, cost
 * and time from a UnitTrainEntryData and sets the button states. The Train and DisplayInfo buttons
 * forward that type to the owning UnitTrainDisplayer, which assigns itself in its Awake.
 */
using System;
using Common.Constants;
using Common.Localization;
using CommonData.TypeEnums;
using LpClient.GUI;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.UnitTrain
{
	public class UnitTrainEntry : MonoBehaviour, ICollectionEntry
	{
		public UnitTrainEntryData Data
		{
			get;
			private set;
		}

		public UnitTrainDisplayer Displayer
		{
			get;
			set;
		}

		public UnitIcon Icon;
        public UnitIcon ShadowIcon;
		public UILabel Count;
		public UILabel Total;
		public UIButton TrainButton;
		public UIButton TrainButtonIcon;
		public UILabel Cost;
		public UILabel Time;
		public UILabel LevelRequired;
		public Transform LevelRequiredContainer;
		public Transform UnlockedContainer;
		public UILabel UnitName;

		public void DisplayData(object o)
		{
			// Objects of any other type are ignored, and the row stays as it was.
			if(o is UnitTrainEntryData)
			{
				Data = (UnitTrainEntryData)o;

				Icon.SetIcon(Data.Type);
				ShadowIcon.SetIcon(Data.Type);
                Count.text = Data.Count.ToString("0");
				Total.text = Data.Total.ToString("0");
				// Training is enabled only when the type is unlocked and still fits under the
				// limit, and the level requirement shows only while the type is locked.
				TrainButton.SetIsEnabled(Data.UnderLimit && Data.Unlocked);
				TrainButtonIcon.SetState(Data.Unlocked);
				TrainButtonIcon.SetIsEnabled(Data.UnderLimit && Data.Unlocked);
				LevelRequiredContainer.SetState(!Data.Unlocked);
				LevelRequired.text = Data.PlanetLevelRequired.ToString("0");
				UnlockedContainer.SetState(Data.Unlocked);
				// Only the credit part of the cost is shown.
				Cost.text = Data.Cost.Credit.ToString("0");
				Time.text = TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(Data.TrainTimeSeconds));
				UnitName.text = Data.Name;
			}
		}

		public void Train()
		{
			Displayer.EnqueueTroop(Data.Type);
		}

		public void DisplayInfo()
		{
			Displayer.DisplayInfo(Data.Type);
		}
	}
}
