using Common.NetworkCodes;

namespace Common.Localization
{
    /// <summary>
    /// Popup shown for one server reply. MessageSubCode and SubErrorCode identify the reply and are
    /// not turned into keys; SubErrorCode holds the sub error's name, or its number when it has no
    /// enum.
    /// </summary>
    public class ServerReplyLocalizationData
    {
        public MessageSubCode MessageSubCode { get; set; }
        public string SubErrorCode { get; set; }
        public PopupContentLocalizationData PopupContent { get; set; }
    }
}
