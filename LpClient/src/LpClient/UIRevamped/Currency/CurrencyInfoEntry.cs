/*
 * Displays one currency row: an icon set from the currency type and the amount as a whole number.
 * The data class carries the type and amount for the list that builds these rows.
 */
using System;
using CommonData.TypeEnums;
using UnityEngine;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;

namespace LpClient.UIRevamped.Currency
{
    public class CurrencyInfoEntry : MonoBehaviour, ICollectionEntry
    {
        public CurrencyIcon Icon;
        public UILabel AmountLabel;
        
        private CurrencyInfoEntryData _data;

        /// <summary>
        /// Anything other than a CurrencyInfoEntryData is ignored and the row stays unchanged.
        /// Amounts are formatted with "0", so 0 shows as "0".
        /// </summary>
        public void DisplayData(object o)
        {
            if (o is CurrencyInfoEntryData)
            {
                _data = (CurrencyInfoEntryData)o;
                Icon.SetIcon(_data.Type);
                AmountLabel.text = _data.Amount.ToString("0");
            }
        }
    }

    public class CurrencyInfoEntryData
    {
        public CurrencyType Type;
        public int Amount;
        public int CurrentDisplayAmount;
        public float Time;

        /// <summary>
        /// The display amount starts equal to the amount, and Time starts at zero.
        /// </summary>
        public CurrencyInfoEntryData(CurrencyType type, int amount)
        {
            this.Type = type;
            this.Amount = amount;
            this.CurrentDisplayAmount = amount;
            this.Time = 0f;
        }
    }
}
