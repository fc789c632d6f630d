/*
 * Shows one upgrade stat row: the label, current value, icon and gain to the next level. The
 * increase sign appears only when a gain is given.
 */
using System;

using Common.Localization;

using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;

namespace LpClient.UIRevamped
{
	public class UpgradeInfoLineEntryData
	{
		public string Pre;
		public string Info;
		public string NextInfo;
		public LineIconType Type;
	}
	
	public class UpgradeInfoLineEntry : UnityEngine.MonoBehaviour, ICollectionEntry
	{
		public UILabel PreLabel;
		public UILabel InfoLabel; 
		public UILabel NextValueLabel; 
		public UnityEngine.Transform IncreaseSign;
		public LineIcon Icon;

		private UpgradeInfoLineEntryData _data;
		
		public void DisplayData(object o)
		{
			// Data of any other type is ignored, and the row keeps its previous contents.
			if(o is UpgradeInfoLineEntryData)
			{	
				_data = (UpgradeInfoLineEntryData)o;

				PreLabel.text = _data.Pre;
				InfoLabel.text = _data.Info;
				Icon.SetIcon(_data.Type);
				NextValueLabel.text = _data.NextInfo;
				
				// Single-value rows from UnitUpgradeDisplayer carry string.Empty as NextInfo, so
				// their sign stays hidden.
				IncreaseSign.SetState(!NextValueLabel.text.Equals(String.Empty));
			}
		}
	}
}
