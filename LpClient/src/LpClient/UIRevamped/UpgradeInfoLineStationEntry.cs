/*
 * Shows one stat row with a label, current value, icon and next value. Unlike
 * UpgradeInfoLineEntry, it has no increase sign to toggle.
 */
using System;

using Common.Localization;

using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;


namespace LpClient.UIRevamped
{
	public class UpgradeInfoLineStationEntryData
	{
		public string Pre;
		public string Info;
		public string NextInfo;
		public LineIconType Type;
	}
	
	public class UpgradeInfoLineStationEntry : UnityEngine.MonoBehaviour, ICollectionEntry
	{
		public UILabel PreLabel;
		public UILabel InfoLabel;
		public UILabel NextValueLabel;
		public LineIcon Icon;
		
		private UpgradeInfoLineStationEntryData _data;
		
		public void DisplayData(object o)
		{
			// Other data types, including UpgradeInfoLineEntryData, are ignored and leave the row
			// unchanged.
			if(o is UpgradeInfoLineStationEntryData)
			{	
				_data = (UpgradeInfoLineStationEntryData)o;
				
				PreLabel.text = _data.Pre;
				InfoLabel.text = _data.Info;
				Icon.SetIcon(_data.Type);	
				NextValueLabel.text = _data.NextInfo;
			}
		}		
	}
}
