/*
 * Wraps Unity Purchasing behind one interface covering initialization, product lookup, purchase
 * with a payload string, and pending or unfinished transactions. Each asynchronous step answers
 * through a callback that carries a PurchaseResponse.
 */
using System;
using UnityEngine.Purchasing;

namespace LpClient.IAP
{
    public interface IPurchaseWrapper
    {
        bool PurchaseInProgress { get; }

        void Initialize();
        void RequestProductData(Action<PurchaseResponse, PurchaseProduct[]> callBack);
        void PurchaseProduct(string productIdentifier, string payload, Action<PurchaseResponse, string, PurchaseFailureReason> callBack);
        void FinishPendingTransaction();
        void CheckUnFinishedPurchase(Action<PurchaseResponse, string, string> callBack);
    }

    public enum PurchaseResponse
    {
        Ok,
        Error,
        /// <summary>
        /// OK has the same value as Ok, so both spellings compare equal.
        /// </summary>
        OK = Ok,
    }
}
