/*
 * Shows one currency's icon and its contribution progress; for example, 40 contributed of 100
 * reads "40/100".
 */
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.StationUpgradeUI;
using LpClient.UIRevamped.Currency;
using UnityEngine;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class StationUpgradeResourceEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel ExtraInfoLabel;
        public CurrencyIcon CurrencyIcon;
        
        public void DisplayData(object o)
        {
            // Any other type throws on the cast; null passes the cast and is skipped.
            var data = (CurrencyData)o;
            if (data != null)
            {
                CurrencyIcon.SetIcon(data.CurrencyType);
                ExtraInfoLabel.text = data.CurrentContributed + "/" + data.TotalCost;
            }
        }
    }
}
