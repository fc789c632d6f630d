namespace Common.Localization
{
    /// <summary>
    /// One tip shown on the loading screen.
    /// </summary>
    public class GameTipLocalizationData
    {
        public string Message { get; set; }
    }
}
