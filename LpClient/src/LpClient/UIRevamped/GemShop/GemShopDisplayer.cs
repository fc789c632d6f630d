/*
 * Lists purchasable gem packs and starts purchases. On enable it clears the list and asks
 * PurchaseManager for product data; the callback either fills the list through DisplayProducts or
 * shows an error popup. Each entry gets a reference back to this displayer, and
 * GemShopEntry.SelectPurchase calls PurchaseGem with its pack. PhotonEngine's
 * HandlingExternalService is set while the shop is enabled.
 */
using Common.Constants;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.IAP;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using Common.Enum;
using LpClient.GameEvents;


namespace LpClient.UIRevamped.GemShop
{
    public class GemShopDisplayer : MonoBehaviour
    {
        #region Inspector
        public ListEntries ShopEntries;
        public Transform LoadingContainer;
        [Header("labels")]
        public UILabel Header;
        #endregion

        private void Awake()
        {
            Header.text = LocalizationManager.Instance.UITexts.GemShopHeader;
        }

        private void OnEnable()
        {
            PhotonEngine.Instance.HandlingExternalService = true;

            // Cleared before the asynchronous fetch so that old entries are not shown while
            // waiting.
            ShopEntries.ClearEntries();
            Singleton<PurchaseManager>.Instance.GetProductData((response, products) =>
                                                     {
                                                         if (response == PurchaseResponse.OK)
                                                         {
                                                             DisplayProducts(products);
                                                         }
                                                         else
                                                         {
                                                             // Any response other than OK leaves the list empty
                                                             // and shows the UnableToFetchProducts popup.
                                                             SingletonMonoBehaviourSimple<PopupSpawner>.Instance.
                                                                 SpawnOneButtonPopup(PopupType.UnableToFetchProducts);
                                                         }
                                                     });
        }

        private void OnDisable()
        {
            PhotonEngine.Instance.HandlingExternalService = false;
        }

        /// <summary>
        /// Called from the product callback and from GemShopMockup; it clears the list again, so
        /// repeated calls never stack entries.
        /// </summary>
        public void DisplayProducts(PurchaseProduct[] products)
        {
            ShopEntries.ClearEntries();

            var entryDataList = new List<GemShopEntryData>();
            foreach (PurchaseProduct product in products)
            {
                var gemPackConstant = PurchaseManager.GetGemPackConstant(product.ProductId);

                // A pack with a ParentProductId takes its display name from the parent product's
                // localization; GemShopEntry uses the same id for its icon and shows discount
                // graphics.
                var hasParent = !string.IsNullOrEmpty(gemPackConstant.ParentProductId);

                entryDataList.Add(new GemShopEntryData()
                                       {
                                           Name = hasParent ? LocalizationManager.Instance.GetProduct(gemPackConstant.ParentProductId).ProduceName : LocalizationManager.Instance.GetProduct(gemPackConstant.ProductId).ProduceName,
                                           Description = string.Empty,
                                           GemPack = gemPackConstant,
                                           Price = product.Price,
                                           LocalizedPrice = product.LocalizedPrice,
                                           GemShopDisplayer = this,
                                       });
            }

            ShopEntries.DisplayCollection(entryDataList.ToArray());
        }

        /// <summary>
        /// Buys the pack chosen in an entry, passing the own player's id as a string.
        /// </summary>
        public void PurchaseGem(GemPackConstant gemPack)
        {
            // Shown before the purchase call, so a refusal answered at once hides it again.
            LoadingContainer.SetState(true);
            Singleton<PurchaseManager>.Instance.PurchaseProduct(gemPack.ProductId, ClientCache.OwnPlayer.Id.ToString(), (bool success) =>
                                                      {
                                                          if (success)
                                                          {
                                                              // A successful purchase hides the shop's own
                                                              // transform; after a failure the shop stays open.
                                                              transform.SetState(false);
                                                          }
                                                          // The loading overlay is hidden in both outcomes.
                                                          LoadingContainer.SetState(false);
                                                      });
        }


    }
}
