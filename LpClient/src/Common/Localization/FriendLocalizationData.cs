using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Texts of the friend list: one message for each friend status.
    /// </summary>
    public class FriendLocalizationData
    {
        public string FriendSelfMessage { get; set; }
        public FriendStatusLocalizationData[] FriendStatuses { get; set; }

        /// <summary>
        /// Returns an empty entry rather than null when the status has none.
        /// </summary>
        public FriendStatusLocalizationData GetFriendStatus(FriendStatus type)
        {
            return LocalizationPackage.GetLocalizationOfType(type, FriendStatuses, t => t.Type == type);
        }
    }
}
