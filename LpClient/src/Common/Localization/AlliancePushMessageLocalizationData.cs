/*
 * Holds the texts for one alliance push message type, with a separate message used when it
 * concerns the player themselves.
 */
using CommonData.TypeEnums.PushMessage;

namespace Common.Localization
{
    public class AlliancePushMessageLocalizationData
    {
        public  AlliancePushMessageType PushMessageType { get; set; }
        public string Message { get; set; }
        public string MessageForSelf { get; set; }
    }
}
