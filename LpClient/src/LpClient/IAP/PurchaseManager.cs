using System;
using System.Linq;
using Common.Constants;
using LpClient.Utility.Generic;

namespace LpClient.IAP
{
    /// <summary>
    /// Entry point of the gem shop to the store: sets up the store wrapper once, resumes a
    /// purchase that an earlier session left unconfirmed, and hands product lists and purchase
    /// results to the shop. Every purchase goes through the wrapper's receipt check and the game
    /// server's validation.
    /// </summary>
    public class PurchaseManager
    {
        private IPurchaseWrapper _purchaseWrapper;

        public static PurchaseManager Instance
        {
            get { return Singleton<PurchaseManager>.Instance; }
        }

        public bool IsInitialized
        {
            get { return _purchaseWrapper != null; }
        }

        /// <summary>
        /// Later calls only look for an unfinished purchase again.
        /// </summary>
        public void Initialize()
        {
            if (_purchaseWrapper == null)
            {
                _purchaseWrapper = new UnityPurchasingWrapper.UnityPurchasingWrapper();
                _purchaseWrapper.Initialize();
            }

            _purchaseWrapper.CheckUnFinishedPurchase((response, content, productId) =>
            {
                if (response == PurchaseResponse.Ok)
                {
                    PurchaseLog.Info("Unfinished purchase of ", productId, " confirmed: ", content, " gems");
                }
                else
                {
                    PurchaseLog.Error("Unfinished purchase of ", productId, " not confirmed: ", content);
                }
            });
        }

        public void GetProductData(Action<PurchaseResponse, PurchaseProduct[]> callBack)
        {
            if (_purchaseWrapper == null)
            {
                PurchaseLog.Error("Purchase manager is not initialized");
                callBack(PurchaseResponse.Error, null);
                return;
            }
            _purchaseWrapper.RequestProductData(callBack);
        }

        /// <summary>
        /// The callback gets true only when the store purchase went through and the game server
        /// confirmed it.
        /// </summary>
        public void PurchaseProduct(string productId, string payload, Action<bool> callBack)
        {
            if (_purchaseWrapper == null)
            {
                PurchaseLog.Error("Purchase manager is not initialized");
                callBack(false);
                return;
            }
            _purchaseWrapper.PurchaseProduct(productId, payload, (response, content, failureReason) =>
            {
                if (response != PurchaseResponse.Ok)
                {
                    PurchaseLog.Error("Purchase of ", productId, " failed: ", content, " (", failureReason, ")");
                }
                callBack(response == PurchaseResponse.Ok);
            });
        }

        /// <summary>
        /// Null when the configuration has no gem pack with this product id.
        /// </summary>
        public static GemPackConstant GetGemPackConstant(string productId)
        {
            var gemPacks = Conf.Instance.GemPacks;
            return gemPacks == null ? null : gemPacks.FirstOrDefault(pack => pack.ProductId == productId);
        }
    }
}
