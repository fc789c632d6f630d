/*
 * Holds one resource unlock entry: the currency type that becomes available.
 */
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.BuildingUpgrade
{
    public class ResourceUpgradeUnlockEntryData
    {
        public CurrencyType Type;
    }
}
