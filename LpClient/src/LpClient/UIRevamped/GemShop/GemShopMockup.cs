/*
 * Fills a GemShopDisplayer with fixed data so the shop can be viewed without a store. It installs
 * a Unity logger and a new Configuration, then writes two gem pack constants. It then initialises
 * PurchaseManager and passes two fake products straight to DisplayProducts.
 */
using Common.Constants;
using LpClient.IAP;
using LpClient.Logging;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using IxneBex.Logging.Common;


namespace LpClient.UIRevamped.GemShop
{
    /// <summary>
    /// Testing the GemShopDisplay scene.
    /// </summary>
    public class GemShopMockup : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector; its own OnEnable also requests product data from PurchaseManager.
        /// </summary>
        public GemShopDisplayer Displayer;

        private void OnEnable()
        {
            LogManager.SetLoggerFactory(new UnityLoggerFactory());

            Conf.SetConfiguration(new Configuration());

            // The ProductIds ID1 and ID2 equal those of the fake products below, which
            // DisplayProducts looks up through PurchaseManager.GetGemPackConstant. No
            // ParentProductId is set here.
            Conf.Instance.GemPacks = new[]
                                               {
                                                   new GemPackConstant
                                                       {
                                                           GemAmount = 100,
                                                           Name = "name1",
                                                           ProductId = "ID1"

                                                       },
                                                       new GemPackConstant
                                                       {
                                                           GemAmount = 100,
                                                           Name = "name2",
                                                           ProductId = "ID2"
                                                       }
                                               };

            // Called after the configuration is written and before any products are displayed.
            Singleton<PurchaseManager>.Instance.Initialize();

            // Both products share price, amount and texts; only ProductId tells them apart.
            var products = new[]
                                        {
                                            new PurchaseProduct
                                            {
                                                Description = "hi description",
                                                GemAmount = 100,
                                                LocalizedPrice = "$100",
                                                Name = "name",
                                                Price = 100f,
                                                ProductId = "ID1"

                                            },
                                               new PurchaseProduct()
                                               {
                                                   Description = "hi description",
                                                   GemAmount = 100,
                                                   LocalizedPrice = "$100",
                                                   Name = "name",
                                                   Price = 100f,
                                                   ProductId = "ID2"
                                               }
                                        };

            // This is the same call a successful GetProductData response makes in
            // GemShopDisplayer.
            Displayer.DisplayProducts(products);
        }
    }
}
