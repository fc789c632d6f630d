/*
 * Checks the gem shop's purchase flow without a real store: which configured packs are listed, how
 * a sale pack replaces its parent, and what becomes of pending, paid and unconfirmed purchases.
 * SentRequests takes the place of the message handler's sender, so a test can read and answer what
 * would go to the server. Each test starts from the constructor's three packs and a cleared
 * UnfinishedTransaction flag in PersistentData. The Conf collection keeps these tests from running
 * beside others that set the shared configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Combat.Network.Requests;
using Common.NetworkCodes;
using LpClient.IAP;
using LpClient.Network.PhotonEngine;
using LpClient.Network.RequestSending;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Wrapper = LpClient.IAP.UnityPurchasingWrapper.UnityPurchasingWrapper;

namespace LpClient.Tests
{
    // Stands where the client's request handler would: keeps what is sent so a test can answer it.
    public class SentRequests : IRequestHandler
    {
        public readonly List<NetworkRequestBase> Sent = new List<NetworkRequestBase>();
        public void Send(NetworkRequestBase request) { Sent.Add(request); }

        /// <summary>
        /// Creates a GameObject with a PhotonEngine component only when none exists, then makes a
        /// fresh SentRequests the message handler's sender.
        /// </summary>
        public static SentRequests Install()
        {
            if (PhotonEngine.Instance == null)
                new GameObject("PhotonEngine").AddComponent<PhotonEngine>();
            var requests = new SentRequests();
            MessageHandler.Instance.Initialize(requests, null);
            return requests;
        }
    }

    [Collection("Conf")]
    public class ShopTests
    {
        const string Pack = "com.example.lpclient.gems100";
        const string Sale = "com.example.lpclient.gems100sale";

        public ShopTests()
        {
            Conf.SetConfiguration(new Configuration
            {
                GemPacks = new[]
                {
                    new GemPackConstant { ProductId = Pack, GemAmount = 100 },
                    new GemPackConstant { ProductId = Sale, GemAmount = 150, ParentProductId = Pack, IsSaleAvailable = true },
                    new GemPackConstant { ProductId = "com.other.game.gems", GemAmount = 999 },
                },
            });
            // Cleared for every test, so one test's pending flag does not block the next.
            PersistentData.SaveData("UnfinishedTransaction", false);
        }

        [Fact]
        public void TheShopListsItsBuildsPacksAndAPurchaseThroughItIsRefused()
        {
            // Its own manager: the game's (PurchaseManager.Instance) is the start's, with the shipped packs.
            var manager = new PurchaseManager();
            // The callback must run before GetProductData returns, or listed is still null when
            // the assertions read it.
            manager.Initialize();
            PurchaseProduct[] listed = null;
            manager.GetProductData((response, products) => listed = products);

            // the sale pack stands in for its parent; another build's pack never reaches the store
            Assert.Equal(new[] { Sale }, listed.Select(p => p.ProductId));
            Assert.Equal(150, listed[0].GemAmount);

            bool? paid = null;
            manager.PurchaseProduct(Sale, "payload", ok => paid = ok);
            // The purchase is refused before the call returns, so paid is already false.
            Assert.False(paid);
        }

        [Fact]
        public void WhenTheSaleEndsTheParentPackIsListedInstead()
        {
            // Ending the sale changes the configuration set in this test's constructor, which
            // every other test sets again.
            Conf.Instance.GemPacks[1].IsSaleAvailable = false;
            var wrapper = new Wrapper();
            wrapper.Initialize();
            PurchaseProduct[] listed = null;
            wrapper.RequestProductData((response, products) => listed = products);
            Assert.Equal(new[] { Pack }, listed.Select(p => p.ProductId));
        }

        [Fact]
        public void APurchaseAwaitingTheServerBlocksANewOne()
        {
            var wrapper = new Wrapper();
            wrapper.Initialize();
            // The flag is set after Initialize, so the purchase itself must read it and refuse
            // with ExistingPurchasePending.
            PersistentData.SaveData("UnfinishedTransaction", true);

            PurchaseFailureReason? reason = null;
            wrapper.PurchaseProduct(Pack, "payload", (response, content, failure) => reason = failure);
            Assert.Equal(PurchaseFailureReason.ExistingPurchasePending, reason);
        }

        [Fact]
        public void APaidPurchaseGrantsNothingWithoutAMobileReceiptCheck()
        {
            var wrapper = new Wrapper();
            wrapper.Initialize();
            var results = new List<PurchaseResponse>();
            wrapper.PurchaseProduct(Pack, "payload", (response, content, failure) => results.Add(response));
            // Installed after the purchase starts and before the store completes it, so any
            // request sent on completion would be caught.
            var requests = SentRequests.Install();

            var result = StoreController.Current.CompletePurchaseForTest(Pack, "t-1", "{\"Payload\":\"x\"}");

            // The store is told the purchase is complete, yet no Ok reaches the caller, no request
            // goes out and no purchase stays in progress.
            Assert.Equal(PurchaseProcessingResult.Complete, result);
            Assert.DoesNotContain(PurchaseResponse.Ok, results);
            Assert.Empty(requests.Sent);
            Assert.False(wrapper.PurchaseInProgress);
        }

        [Fact]
        public void AnUnconfirmedPurchaseOfAnEarlierSessionIsResentAndDroppedWhenTheServerRefusesIt()
        {
            var requests = SentRequests.Install();
            // The amount, product and token of a purchase kept from an earlier session, with the
            // flag saying the server never confirmed it.
            PersistentData.SaveData("LastTransactionGemAmount", 100);
            PersistentData.SaveData("LastTransactionProductId", Pack);
            PersistentData.SaveData("LastTransactionPurchaseToken", "token-1");
            PersistentData.SaveData("UnfinishedTransaction", true);
            var wrapper = new Wrapper();

            var answers = new List<(PurchaseResponse, string)>();
            // The resend happens before the call returns: exactly one request, with the stored
            // product id and token.
            wrapper.CheckUnFinishedPurchase((response, content, productId) => answers.Add((response, productId)));
            var request = Assert.Single(requests.Sent);
            Assert.Equal(Pack, request.Parameters[(byte) ParameterCode.ProductId]);
            Assert.Equal("token-1", request.Parameters[(byte) ParameterCode.Token]);

            // Answering NotFound gives the caller Error with the product id and leaves no purchase
            // in progress.
            request.CallTheReverseCallBack(ErrorCode.NotFound, 0);
            Assert.Equal(new[] { (PurchaseResponse.Error, Pack) }, answers);
            Assert.False(wrapper.PurchaseInProgress);
        }
    }
}
