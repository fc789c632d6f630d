namespace Common.Localization
{
    /// <summary>
    /// One dialogue: its entries in the order they are spoken. Type is the dialogue's string key.
    /// </summary>
    public class DialogLocalizationData
    {
        public string Type { get; set; }
        public DialogEntry[] DialogEntries { get; set; }
    }
}
