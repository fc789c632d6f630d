/*
 * Fills a list with one entry for each currency in a resource group. AllowDisplayZero decides
 * whether empty currencies appear. A token entry can be added on top afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped.Currency;

namespace LpClient.UIRevamped.Currency
{
public class CurrencyGroupDisplayer : MonoBehaviour 
{
	public bool AllowDisplayZero;
    public ListEntries CurrencyEntries;

    public void Display(CommonData.SharedDataInterfaces.IResourceGroup resourceGroup)
    {
        CurrencyEntries.ClearEntries();

        var entries = new List<CurrencyInfoEntryData>();
        // Fixed display order: Credit, Ore, Propane, Gem.
        var currencyTypes = new[] { CommonData.TypeEnums.CurrencyType.Credit, CommonData.TypeEnums.CurrencyType.Ore, 
                                        CommonData.TypeEnums.CurrencyType.Propane, CommonData.TypeEnums.CurrencyType.Gem };


        foreach (var type in currencyTypes)
        {
            var amt = ResourceLogic.GetResource(resourceGroup, type);
            // An amount of 0 is skipped unless AllowDisplayZero is set.
            if (amt > 0 || AllowDisplayZero)
            {
                entries.Add(new CurrencyInfoEntryData(type, amt));
            }
        }

        CurrencyEntries.DisplayAdditional(entries.ToArray());
    }
	
	/// <summary>
	/// Appends to whatever is already listed and does not clear it first. Call it after Display to
	/// add tokens to the same list. A zero or negative amount adds nothing.
	/// </summary>
	public void DisplayAdditionalGemType(int amount)
	{
		if (amount > 0)
		{
			CurrencyEntries.DisplayAdditional(new CurrencyInfoEntryData(CommonData.TypeEnums.CurrencyType.Token, amount));
		}
	}

	public void ClearEntries(){
		CurrencyEntries.ClearEntries();
	}
}
}
