namespace LpClient.IAP
{
    /// <summary>
    /// Store settings of the purchase flow. The Google Play licence key belongs to the publisher's
    /// store account and is not part of the source; without it no receipt verifies.
    /// </summary>
    public static class PurchaseConstant
    {
        public const string GooglePlayPublicKey = "";
    }
}
