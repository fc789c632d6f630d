/*
 * Fills one casualty list entry: when given UnitCasualtyData, it shows the amount and the unit
 * icon; any other object, or null, leaves the entry unchanged.
 */
using LpClient.Combat.Data;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped;
using UnityEngine;

namespace LpClient.Combat.UI
{
    public class UnitCasualtyEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel AmountLabel;
        public UnitIcon Icon;

        public void DisplayData(object o)
        {
            var data = o as UnitCasualtyData;

            if (data != null)
            {
                AmountLabel.text = data.Amount.ToString();
                Icon.SetIcon(data.UnitType);
            }
        }
    }
}
