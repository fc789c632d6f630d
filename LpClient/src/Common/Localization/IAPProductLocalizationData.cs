namespace Common.Localization
{
    /// <summary>
    /// Shop name of one store product. ProductID is a store id, not text, and is not turned into a key.
    /// </summary>
    public class IAPProductLocalizationData
    {
        public string ProductID { get; set; }
        public string ProduceName { get; set; }
    }
}
