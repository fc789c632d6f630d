namespace Common.Localization
{
    /// <summary>
    /// Title, text and button labels of one popup.
    /// </summary>
    public class PopupContentLocalizationData
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string Button1Text { get; set; }
        public string Button2Text { get; set; }
    }
}
