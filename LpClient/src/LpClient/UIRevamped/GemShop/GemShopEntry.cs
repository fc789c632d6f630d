/*
 * A list row for one gem pack. DisplayData copies a GemShopEntryData into the row's labels and
 * icon and keeps the data. SelectPurchase later hands the pack to the displayer that built the
 * row.
 */
using Common.Utils;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;


namespace LpClient.UIRevamped.GemShop
{
    public class GemShopEntry : MonoBehaviour, ICollectionEntry
    {
        #region Inspector
        public UILabel Name;
        public UILabel Description;
        public UILabel GemAmount;
        public UILabel Price;
        public UILabel Currency;
        public Transform DiscountGraphics;
        public UILabel PercentOff;

        public GemPackIcon Icon;
        #endregion

        private GemShopEntryData _data;
        private GemShopDisplayer _gemShopDisplayer;

        #region ICollectionEntry

        public void DisplayData(object o)
        {
            // Objects of any other type are ignored, and the row keeps its previous content.
            if (o is GemShopEntryData)
            {
                _data = (GemShopEntryData)o;
                _gemShopDisplayer = _data.GemShopDisplayer;

                Name.text = _data.Name;
                Description.text = _data.Description;
                GemAmount.text = _data.GemPack.GemAmount.ToString("0");
                Price.text = _data.LocalizedPrice;
                // A discounted pack is marked by a ParentProductId; its icon is chosen by the
                // parent id, and the discount graphics are shown.
                var hasParent = !string.IsNullOrEmpty(_data.GemPack.ParentProductId);
                var type = hasParent ? _data.GemPack.ParentProductId : _data.GemPack.ProductId;
                Icon.SetIcon(type);
                DiscountGraphics.SetState(hasParent);
                // PercentOff is optional on the prefab; a value of 20 shows -20%.
                if (PercentOff != null)
                {
                    PercentOff.text = "-" + _data.GemPack.PercentOff + "%";
                }
            }
        }


        #endregion

        /// <summary>
        /// Needs DisplayData to have run first, since both fields used here are set there.
        /// </summary>
        public void SelectPurchase()
        {
            _gemShopDisplayer.PurchaseGem(_data.GemPack);
        }
    }

    public class GemShopEntryData
    {
        public Common.Constants.GemPackConstant GemPack;
        public float Price;
        public string Name;
        public string Description;
        public string LocalizedPrice;
        public GemShopDisplayer GemShopDisplayer;
    }
}
