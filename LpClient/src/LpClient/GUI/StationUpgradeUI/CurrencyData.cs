/*
 * Holds one currency's total upgrade cost and the amount contributed so far; only the constructor
 * sets them, since all setters are private.
 */
using CommonData.TypeEnums;

namespace LpClient.GUI.StationUpgradeUI
{
    public class CurrencyData
    {
        public CurrencyType CurrencyType { get; private set; }
        public int TotalCost { get; private set; }
        public int CurrentContributed { get; private set; }

        public CurrencyData(CurrencyType currencyType, int totalCost, int currentContributed)
        {
            CurrencyType = currencyType;
            TotalCost = totalCost;
            CurrentContributed = currentContributed;
        }
    }
}
