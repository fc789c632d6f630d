namespace LpClient.IAP
{
    /// <summary>
    /// One gem pack as the store offers it, with the store's localized texts and price.
    /// </summary>
    public class PurchaseProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int GemAmount { get; set; }
        public float Price { get; set; }
        public string LocalizedPrice { get; set; }
    }
}
