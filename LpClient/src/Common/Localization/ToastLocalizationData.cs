using Common.Enum;

namespace Common.Localization
{
    /// <summary>
    /// Text of one type of toast message.
    /// </summary>
    public class ToastLocalizationData
    {
        public ToastType Type { get; set; }
        public string Message { get; set; }
    }
}
