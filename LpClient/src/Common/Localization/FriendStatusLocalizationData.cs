using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Message shown for one friend status. Type is an enum and is skipped when keys are generated.
    /// </summary>
    public class FriendStatusLocalizationData
    {
        public FriendStatus Type { get; set; }
        public string Message { get; set; }
    }
}
