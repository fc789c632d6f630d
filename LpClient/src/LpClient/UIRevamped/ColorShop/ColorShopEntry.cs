/*
 * Holds the label and icon references for one colour shop row. DisplayData stores its argument
 * only when it is a ColorShopEntryData and ignores anything else.
 */
using UnityEngine;
using LpClient.UIRevamped.GemShop;

namespace LpClient.UIRevamped.ColorShop
{
	public class ColorShopEntry : MonoBehaviour
	{
		public UILabel Name;
		public UILabel Description;
		public UILabel GemAmount;
		public UILabel Price;
		public GemPackIcon Icon;
		
		private ColorShopEntryData _data;

		public void DisplayData(object o)
		{
			if (o is ColorShopEntryData)
			{
				_data = (ColorShopEntryData)o;
			}
		}

		public void SelectPurchase()
		{
			
		}

		public void SelectChangeColor()
		{
			
		}
	}
}
