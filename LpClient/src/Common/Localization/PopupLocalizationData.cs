using Common.Enum;

namespace Common.Localization
{
    /// <summary>
    /// The content of the popup of one type.
    /// </summary>
    public class PopupLocalizationData
    {
        public PopupType Type { get; set; }
        public PopupContentLocalizationData PopupContent { get; set; }
    }
}
