// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): no receipt is valid
// here, so Validate always throws IAPSecurityException. The Tangle classes stand in for the generated
// key holders and give no keys.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }

        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string purchaseToken { get; private set; }
        public int purchaseState { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; private set; }
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string originalTransactionIdentifier { get; private set; }
        public DateTime subscriptionExpirationDate { get; private set; }
        public DateTime cancellationDate { get; private set; }
        public int quantity { get; private set; }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and bundle id are ignored here, so a malformed key raises nothing at
        /// construction, whereas Unity IAP parses them when the validator is built and fails on bad
        /// ones.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt validation is not available");
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
