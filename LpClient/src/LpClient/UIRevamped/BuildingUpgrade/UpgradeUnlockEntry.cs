/*
 * Shows one entry of the upgrade unlock list from either building or resource unlock data.
 * DisplayData first hides every part. It then shows the building icon with its extra amount, or
 * the currency icon alone, depending on the data's type.
 */
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.BuildingUpgrade
{
    public class UpgradeUnlockEntry : MonoBehaviour, ICollectionEntry
    {
        public BuildingIcon Icon;
        public CurrencyIcon ResourceIcon;
        public UILabel AmountLabel;
        public Transform AmountContainer;

        private BuildingUpgradeUnlockEntryData _buildingData;
        private ResourceUpgradeUnlockEntryData _resourceData;

        public void DisplayData(object o)
        {
            // Hiding first means a building amount shown earlier doesn't stay visible when
            // resource data arrives; any other object type leaves the entry blank.
            Icon.SetState(false);
            ResourceIcon.SetState(false);
            AmountContainer.SetState(false);

            if (o is BuildingUpgradeUnlockEntryData)
            {
                _buildingData = (BuildingUpgradeUnlockEntryData) o;
                // The building icon is always drawn at level 1, not at the level the unlock comes
                // from.
                Icon.SetIcon(_buildingData.Type, 1);
                AmountLabel.text = _buildingData.Amount.ToString("0");

                Icon.SetState(true);
                AmountContainer.SetState(true);
            }
            else if (o is ResourceUpgradeUnlockEntryData)
            {
                _resourceData = (ResourceUpgradeUnlockEntryData) o;
                ResourceIcon.SetIcon(_resourceData.Type);
                ResourceIcon.SetState(true);
            }
        }
    }
}
