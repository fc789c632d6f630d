namespace Common.Localization
{
    /// <summary>
    /// Texts shown while the game checks, downloads and processes its assets.
    /// </summary>
    public class GameInitLocalizationData
    {
        public string CheckingAsset { get; set; }
        public string DownloadingAsset { get; set; }
        public string ProcessingAsset { get; set; }
    }
}
