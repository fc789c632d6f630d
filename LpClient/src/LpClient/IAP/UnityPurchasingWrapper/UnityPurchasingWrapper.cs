/*
 * Connects Unity IAP to the game's purchase interface, with the game server as the final judge of
 * each gem purchase. Initialize registers the gem packs and starts Unity purchasing. OnInitialized
 * then supplies the store controller that RequestProductData and PurchaseProduct use.
 * PurchaseProduct stores the caller's callback and starts a store purchase. ProcessPurchase checks
 * the receipt locally, writes the transaction to PersistentData, raises the persisted in-progress
 * flag, sends analytics and asks the server to validate. The server reply fires the stored
 * callback and clears the flag. Because the flag and transaction data are persisted,
 * CheckUnFinishedPurchase can resend the validation for a transaction left open by an earlier run.
 */
using System;
using Common.Constants;
using Common.NetworkCodes;
using Combat.Network.Requests.InAppPurchase;
using GameAnalyticsSDK;
using LpClient.GameEvents;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace LpClient.IAP.UnityPurchasingWrapper
{
	/// <summary>
	/// Unity IAP calls the IStoreListener methods below (OnInitialized, OnInitializeFailed,
	/// ProcessPurchase, OnPurchaseFailed) on this object, because Initialize passes it to
	/// UnityPurchasing.Initialize.
	/// </summary>
	public class UnityPurchasingWrapper : IPurchaseWrapper, IStoreListener
	{
		private IStoreController _controller;
		private IAppleExtensions _appleExtensions;
		private CrossPlatformValidator _validator;
        /// <summary>
        /// Starts as a no-op, so store callbacks that arrive before any PurchaseProduct call invoke
        /// an empty delegate instead of a null one. Each PurchaseProduct call replaces it, so only
        /// the latest caller hears the result.
        /// </summary>
        private Action<PurchaseResponse, string, PurchaseFailureReason> _purchaseCallback = (resp, content, f) => { };

        /// <summary>
        /// Backed by the PersistentData key "UnfinishedTransaction" rather than a field, so every
        /// read goes to storage and the value survives an app restart. It is set only after
        /// ProcessPurchase accepts a receipt. It is cleared when server validation answers, a
        /// purchase fails or a receipt is rejected.
        /// </summary>
        public bool PurchaseInProgress
        {
            get
            {
                bool unfinishedTransaction = PersistentData.LoadData<bool>("UnfinishedTransaction");
                PurchaseLog.Info("PurchaseInProgress: ", unfinishedTransaction);
                return unfinishedTransaction;
            }
            private set
            {
                PurchaseLog.Info("Setting PurchaseInProgress to: ", value);
                PersistentData.SaveData("UnfinishedTransaction", value);
            }
        }

		public void Initialize()
		{
			var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);
            // Gives the Google Play store its public key for this configuration; the local receipt
            // check in ProcessPurchase uses the separate validator built below.
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(PurchaseConstant.GooglePlayPublicKey);
            
			AddProducts(builder);

            // Validator built from the store tangle data and the app's bundle identifier;
            // ProcessPurchase uses it to parse and verify receipts.
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityEngine.Application.bundleIdentifier);

            // Initialization is asynchronous. Until OnInitialized runs, _controller stays null,
            // and RequestProductData answers with PurchaseResponse.Error.
            UnityPurchasing.Initialize(this, builder);
        }

        private void AddProducts(ConfigurationBuilder builder)
        {
            foreach (GemPackConstant gemPack in Conf.Instance.GemPacks)
            {
                string productId = gemPack.ProductId;

                // Only gem packs whose product id contains the bundle identifier are registered.
                // For example, with bundle "my.game", "my.game.gems100" is added as a consumable
                // and "other.gems100" is skipped.
                if (productId.Contains(UnityEngine.Application.bundleIdentifier))
                {
                    PurchaseLog.Info("Adding gempack: ", productId);
                    builder.AddProduct(productId, ProductType.Consumable);
                }
            }
        }

		public void RequestProductData(Action<PurchaseResponse, PurchaseProduct[]> callBack)
		{
            PurchaseLog.Info("Requesting product data");

			if (_controller != null)
			{
				var purchaseProductList = new System.Collections.Generic.List<PurchaseProduct>();

				foreach (Product product in _controller.products.all)
				{
				    // Products lacking metadata or a definition, or not purchasable, are logged
				    // and left out, so the callback can receive fewer products than were
				    // configured.
				    if (product != null && product.metadata != null && product.definition != null && product.availableToPurchase)
				    {
				        var storeSpecificProductId = product.definition.storeSpecificId;
				        var localizedTitle = GetLocalizedTitle(product.metadata.localizedTitle);
				        // The gem amount comes from the game's own gem pack table, looked up by
				        // the store-specific id, not from store metadata.
				        var purchaseProduct = new PurchaseProduct()
				        {
				            Name = localizedTitle,
				            Description = product.metadata.localizedDescription,
				            GemAmount = PurchaseManager.GetGemPackConstant(storeSpecificProductId).GemAmount,
				            Price = (float)product.metadata.localizedPrice,
				            LocalizedPrice = product.metadata.localizedPriceString,
				            ProductId = storeSpecificProductId
				        };

				        purchaseProductList.Add(purchaseProduct);
				    }
				    else
				    {
				        PurchaseLog.Error("Product not available. Please check if product exists in the store");
				    }
				}

                // Trims the list in place before the callback, so callers see at most one product
                // of each sale/parent pair.
                FilterSaleProducts(purchaseProductList);
			    callBack(PurchaseResponse.Ok, purchaseProductList.ToArray());
				
			}
			else
			{
			    PurchaseLog.Error("Initialize the the biling system first");
				callBack(PurchaseResponse.Error, null);
			}
		}

        /// <summary>
        /// A gem pack with a ParentProductId is a sale variant. While the sale is available, its
        /// parent is removed; otherwise the sale product itself is removed. For example,
        /// "gems100_sale" with parent "gems100": IsSaleAvailable true removes "gems100", false
        /// removes "gems100_sale". Ids are collected first and removed in a second loop because
        /// removing from a List during its foreach throws.
        /// </summary>
        private void FilterSaleProducts(System.Collections.Generic.List<PurchaseProduct> products)
        {
            var purchaseProductsToRemove = new System.Collections.Generic.List<string>();

            foreach(PurchaseProduct purchaseProduct in products)
            {
                GemPackConstant gemPackConstant = PurchaseManager.GetGemPackConstant(purchaseProduct.ProductId);

                var isSaleProduct = !String.IsNullOrEmpty(gemPackConstant.ParentProductId);

                if (isSaleProduct)
                {
                    purchaseProductsToRemove.Add(gemPackConstant.IsSaleAvailable ? gemPackConstant.ParentProductId : gemPackConstant.ProductId);
                }
            }
            
            foreach (string productId in purchaseProductsToRemove)
            {
                // Removes only the first product with a matching id; an id absent from the list,
                // such as a parent the store did not return, is just logged.
                PurchaseProduct productToRemove = System.Linq.Enumerable.FirstOrDefault(products, p => p.ProductId.Equals(productId));

                if (productToRemove != null)
                {
                    products.Remove(productToRemove);
                }
                else
                {
                    PurchaseLog.Error("Couldn't find product ", productId," to remove");
                }
            }
        }

        /// <summary>
        /// Cuts the title at the first "(" and also drops the character before it. For example,
        /// "100 Gems (My Game)" becomes "100 Gems". A title without "(" is returned unchanged, and
        /// a null or empty title gives String.Empty.
        /// </summary>
        private string GetLocalizedTitle(string localizedTitle)
        {
            if (String.IsNullOrEmpty(localizedTitle))
            {
                PurchaseLog.Error("Localized title not available for the product. Please check if product exists in the store");
                return String.Empty;
            }

            var indexOfAppName = localizedTitle.IndexOf("(", StringComparison.Ordinal);

            return indexOfAppName != -1
                ? localizedTitle.Remove(indexOfAppName - 1)
                : localizedTitle;
        }

	    public void PurchaseProduct(
            string productIdentifier, 
            string payload, 
            Action<PurchaseResponse, 
            string, 
            PurchaseFailureReason> callBack)
	    {
            PurchaseLog.Info("Purchasing product: ", productIdentifier);

	        // The flag is raised only once a receipt has been accepted, so this refuses new
	        // purchases while an earlier one still awaits server validation, including one left
	        // from a previous session.
	        if(PurchaseInProgress)
	        {
                callBack(PurchaseResponse.Error, "Another purchase is ongoing. Aborting", PurchaseFailureReason.ExistingPurchasePending);
	            return;
	        }

	        _purchaseCallback = callBack;
			// The result does not come back here. It arrives later through ProcessPurchase or
			// OnPurchaseFailed, which report through the callback stored above.
			_controller.InitiatePurchase(productIdentifier, payload);
		}

        public void FinishPendingTransaction()
        {
            PurchaseLog.Info("Purchase no longer in progress");
            PurchaseInProgress = false;
        }

        /// <summary>
        /// Does nothing and never calls back when no transaction is flagged. Otherwise it reloads
        /// the gem amount, product id and purchase token saved by ProcessPurchase and sends them to
        /// the server again. On either reply the callback receives the product id and the flag is
        /// cleared.
        /// </summary>
        public void CheckUnFinishedPurchase(Action<PurchaseResponse, string, string> callBack)
        {
            if (PurchaseInProgress)
            {
                PurchaseLog.Info("Checking unfinished purchase");

                var gemAmount = PersistentData.LoadData<int>("LastTransactionGemAmount");
                var productId = PersistentData.LoadData<string>("LastTransactionProductId");
                var purchaseToken = PersistentData.LoadData<string>("LastTransactionPurchaseToken");

                // The server's validation result value is ignored; any success reply counts as
                // validated.
                Action<short> callbackOk = (short validationResult) => HandleValidateUnfinishedPurchase(callBack, gemAmount, productId);
                Action<ErrorCode, byte> callbackFailed = (errorCode, errorSubCode) => HandleValidateFailed(callBack, productId);

                MessageHandler.Instance.SendOperation(new ValidateGooglePlayPurchaseRequest(productId, purchaseToken, callbackOk, callbackFailed));
            }
        }

        private void HandleValidateUnfinishedPurchase(Action<PurchaseResponse, string, string> callBack, int gemAmount, string productId)
        {
            PurchaseLog.Info("Purchase validation successful");
            // The "#" format gives "250" for 250 but an empty string for 0.
            callBack(PurchaseResponse.Ok, gemAmount.ToString("#"), productId);
            // The callback runs before the flag is cleared, so PurchaseInProgress still reads true
            // inside it.
            FinishPendingTransaction();
        }

        private void HandleValidateFailed(Action<PurchaseResponse, string, string> callBack, string productId)
        {
            callBack(PurchaseResponse.Error, "Failed to validate unfinished purchase", productId);
            FinishPendingTransaction();
        }

		/// <summary>
		/// _controller stays null after a failure. Only PurchasingUnavailable shows the player a
		/// popup; the other reasons are only logged.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
            PurchaseLog.Error("Billing service failed to initialize!");
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown:
					PurchaseLog.Error("Is your App correctly uploaded on the relevant publisher console?");
					break;

				case InitializationFailureReason.PurchasingUnavailable:
                    Utility.Generic.SingletonMonoBehaviourSimple<UIRevamped.PopupSpawner>.Instance.SpawnOneButtonPopup(Common.Enum.PopupType.BillingDisabled);
                    PurchaseLog.Error("Billing disabled!");
					// Ask the user if billing is disabled in device settings.
					break;

				case InitializationFailureReason.NoProductsAvailable:
                    PurchaseLog.Error("No products available for purchase!");
					// Developer configuration error; check product metadata.
					break;
			}
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
            PurchaseLog.Info("Product Id: " + e.purchasedProduct.definition.storeSpecificId);
            PurchaseLog.Info("Receipt: " + e.purchasedProduct.receipt);

			// Receipts are checked only on Android and iOS. On any other platform the flag is
			// cleared and the purchase completed without calling back or granting gems.
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.IPhonePlayer)
			{
				try
				{
					// Throws IAPSecurityException for a receipt that fails verification, which the
					// catch below turns into a SignatureInvalid error.
					IPurchaseReceipt[] result = _validator.Validate(e.purchasedProduct.receipt);

                    IPurchaseReceipt receiptFound = null;

					foreach (IPurchaseReceipt productReceipt in result)
					{
                        PurchaseLog.Info("==========FOUND-RECEIPT==========");
                        PurchaseLog.Info(productReceipt.productID);
                        PurchaseLog.Info(productReceipt.purchaseDate);
                        PurchaseLog.Info(productReceipt.transactionID);

					    // If several receipts match the purchased product's store id, the last one
					    // in the list is kept.
					    if (e.purchasedProduct.definition.storeSpecificId == productReceipt.productID)
					    {
                            PurchaseLog.Info("**********LAST-PURCHASED-PRODUCT-FOUND**********: ", productReceipt.productID);
                            receiptFound = productReceipt;
					    }
					}

					if (receiptFound != null)
					{
					    PurchaseLog.Info("Found valid receipt");

					    var receiptDictionary = MiniJsonExtensions.dictionaryFromJson(e.purchasedProduct.receipt);
					    // Unity's receipt JSON holds the store's own receipt under "Payload". It
					    // is saved as LastTransactionReceipt, where HandleAnalytics later reads
					    // its "json" and "signature" fields.
					    string purchasePayload = receiptDictionary["Payload"] as string;
					    int gemAmount = PurchaseManager.GetGemPackConstant(receiptFound.productID).GemAmount;

                        // The transaction is saved before any server call so that
                        // CheckUnFinishedPurchase can repeat the validation after a crash or
                        // restart. The token is first reset to empty, so a non-Google receipt
                        // never carries over an earlier Google token.
                        PersistentData.SaveData("LastTransactionGemAmount", gemAmount);
                        PersistentData.SaveData("LastTransactionReceipt", purchasePayload);
                        PersistentData.SaveData("LastTransactionProductId", receiptFound.productID);
                        PersistentData.SaveData("LastTransactionPurchaseToken", string.Empty);

                        PurchaseLog.Info(receiptFound.productID);
                        PurchaseLog.Info(receiptFound.purchaseDate);
                        PurchaseLog.Info(receiptFound.transactionID);
                        
                        var googleReceipt = receiptFound as GooglePlayReceipt;
                        if (googleReceipt != null)
                        {
                            PurchaseLog.Info(googleReceipt.purchaseState);
                            PurchaseLog.Info(googleReceipt.purchaseToken);

                            PersistentData.SaveData("LastTransactionPurchaseToken", googleReceipt.purchaseToken);
                        }

                        var appleReceipt = receiptFound as AppleInAppPurchaseReceipt;
                        if (appleReceipt != null)
                        {
                            PurchaseLog.Info(appleReceipt.originalTransactionIdentifier);
                            PurchaseLog.Info(appleReceipt.subscriptionExpirationDate);
                            PurchaseLog.Info(appleReceipt.cancellationDate);
                            PurchaseLog.Info(appleReceipt.quantity);
                        }
					    // The flag must be raised before ValidatePayment. It blocks further
					    // purchases until the server replies, and it marks the saved data as
					    // pending for CheckUnFinishedPurchase.
					    PurchaseInProgress = true;

                        //** Processing purchase 
					    HandleAnalytics(e);
					    // Complete is returned right away, before the server answers. From here
					    // on, the gem grant depends on the server reply and the persisted
					    // transaction, not on the store keeping the purchase pending.
					    ValidatePayment();

                        //** Return PurchaseProcessingResult.Complete since we are the owners of the products / consume 
						return PurchaseProcessingResult.Complete;
					}
                    else
                    {
                        // No receipt matched the purchased product: report PaymentDeclined, clear
                        // the flag and complete the transaction without granting.
                        _purchaseCallback(PurchaseResponse.Error, "Target receipt not found, not unlocking content", PurchaseFailureReason.PaymentDeclined);
                        return PurchaseCompletedResult();
                    }
				}
				catch (IAPSecurityException)
				{
					_purchaseCallback(PurchaseResponse.Error, "Invalid receipt, not unlocking content", PurchaseFailureReason.SignatureInvalid);
				    return PurchaseCompletedResult();
				}
			}

			//** Return PurchaseProcessingResult.Complete since we are the owners of the products / consume 
			return PurchaseCompletedResult();
		}

        /// <summary>
        /// Shared exit for purchases that end without server validation: clears the flag and lets
        /// the store finish the transaction.
        /// </summary>
        private PurchaseProcessingResult PurchaseCompletedResult()
        {
            PurchaseInProgress = false;
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Reads back the values ProcessPurchase has just saved and sends them to the server in the
        /// same request CheckUnFinishedPurchase uses. The reply handlers report through
        /// _purchaseCallback and clear the flag.
        /// </summary>
        private void ValidatePayment()
        {
            PurchaseLog.Info("Validating payment through own server");
            int gemsAmount = PersistentData.LoadData<int>("LastTransactionGemAmount");
            PurchaseLog.Info("PhotonEngine connection state: ", PhotonEngine.Instance.State);

            var productId = PersistentData.LoadData<string>("LastTransactionProductId");
            var purchaseToken = PersistentData.LoadData<string>("LastTransactionPurchaseToken");

            Action<short> callbackOk = (short validationResult) => HandleValidationRequestCallback(gemsAmount);

            Action<ErrorCode, byte> callbackFailed = (errorCode, subErrorCode) => HandleValidationFailed();
            MessageHandler.Instance.SendOperation(new ValidateGooglePlayPurchaseRequest(productId, purchaseToken, callbackOk, callbackFailed));
        }

        private void HandleValidationFailed()
        {
            _purchaseCallback(PurchaseResponse.Error, "Failed to validate unfinished purchase", PurchaseFailureReason.SignatureInvalid);
            FinishPendingTransaction();
        }

        private void HandleValidationRequestCallback(int gemsAmount)
        {
            // Success reports the gem count as text (the "0" format gives "0" for zero) with
            // PurchaseFailureReason.Unknown as a placeholder reason.
            _purchaseCallback(PurchaseResponse.Ok, gemsAmount.ToString("0"), PurchaseFailureReason.Unknown);
            FinishPendingTransaction();
        }

        private void HandleAnalytics(PurchaseEventArgs e)
        {
            PurchaseLog.Info("Handling analytics for purchase");

            var product = e.purchasedProduct;

            var extraCurrency = product.metadata.isoCurrencyCode;
            // Converts the price to minor units and truncates. For example, 1.99 becomes 199, and
            // 1.999 also becomes 199.
            var extraAmount = (int)(product.metadata.localizedPrice * 100);
            const string extraType = "Gem";
            var extraItemId = e.purchasedProduct.definition.storeSpecificId;
            var extraItemName = PurchaseManager.GetGemPackConstant(product.definition.storeSpecificId).Name;
            
            // Parses the store payload saved by ProcessPurchase. A missing "json" or "signature"
            // entry leaves the matching value null instead of throwing.
            var lastTransactionReceipt = PersistentData.LoadData<string>("LastTransactionReceipt");
            var receiptDictionary = MiniJsonExtensions.dictionaryFromJson(lastTransactionReceipt);
            object receiptInfo;
            receiptDictionary.TryGetValue("json", out receiptInfo);
            object signature;
            receiptDictionary.TryGetValue("signature", out signature);
            string extraReceipt = receiptInfo as string;
            string extraSignature = signature as string;

            GameAnalytics.NewBusinessEventGooglePlay(extraCurrency, extraAmount, extraType, extraItemId, extraItemName, extraReceipt, extraSignature);

            // Registers the same purchase with the TenjinWrapper singleton, with a quantity of 1
            // and the unconverted localized price.
            Utility.Generic.SingletonMonoBehaviourSimple<TenjinWrapper>.Instance.RegisterPurchase(extraItemId, extraCurrency, 1, (double)(product.metadata.localizedPrice), product.transactionID, extraReceipt, extraSignature);
		}

		public void OnPurchaseFailed(Product item, PurchaseFailureReason reason)
		{
            // Reports the store's failure reason and clears the flag; no server call is made.
            _purchaseCallback(PurchaseResponse.Error, "Purchase failed: " + item.definition.id, reason);

            PurchaseInProgress = false;
		}

		// Called when Unity IAP is ready to make purchases.
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			// From here on, RequestProductData can list products and PurchaseProduct can start
			// purchases.
			_controller = controller;
			_appleExtensions = extensions.GetExtension<IAppleExtensions>();
            // Deferred purchases are only logged. No callback is fired and the in-progress flag is
            // left unchanged.
            _appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

			PurchaseLog.Info("Available items: " + controller.products.all.Length);
			foreach (Product item in controller.products.all)
			{
				if (item.availableToPurchase)
				{
					PurchaseLog.Info(string.Join(" - ", new[]
						{
							item.metadata.localizedTitle,
							item.metadata.localizedDescription,
							item.metadata.isoCurrencyCode,
							item.metadata.localizedPrice.ToString(System.Globalization.CultureInfo.InvariantCulture),
							item.metadata.localizedPriceString,
							item.transactionID,
							item.receipt
						}));
				}
			}
		}

		private void OnDeferred(Product item)
		{
            PurchaseLog.Info("Purchase deferred: " + item.definition.id);
		}

		private void OnTransactionsRestored(bool success)
		{
            PurchaseLog.Info("Transactions restored.");
		}
	}
}
