using System;
using Common.NetworkCodes;

namespace Common.Localization
{
    /// <summary>
    /// Popups for server replies, with the general ones used when a reply has none of its own.
    /// </summary>
    public class ServerCodeLocalizationData
    {
        public ServerReplyLocalizationData DefaultResponse { get; set; }
        public ServerReplyLocalizationData DefaultNoReloadResponse { get; set; }
        public ServerReplyLocalizationData TryAgainDefaultResponse { get; set; }
        public ServerReplyLocalizationData InternalServerErrorResponse { get; set; }
        public ServerReplyLocalizationData[] Replies { get; set; }

        /// <summary>
        /// The popup for the operation and sub error. subErrorType, when given, is the enum the
        /// sub error belongs to, and the reply is matched by the member's name; otherwise by the
        /// number. Without a match this returns DefaultResponse's own PopupContent instance, which
        /// callers compare by reference to spot the fallback.
        /// </summary>
        public PopupContentLocalizationData GetReplyData(MessageSubCode code, int subErrorCode, Type subErrorType = null)
        {
            string subErrorKey = subErrorCode.ToString();
            if (subErrorType != null && subErrorType.IsEnum)
            {
                var name = System.Enum.GetName(subErrorType, System.Enum.ToObject(subErrorType, subErrorCode));
                if (name != null)
                {
                    subErrorKey = name;
                }
            }

            if (Replies != null)
            {
                foreach (var reply in Replies)
                {
                    if (reply != null && reply.PopupContent != null && reply.MessageSubCode == code && reply.SubErrorCode == subErrorKey)
                    {
                        return reply.PopupContent;
                    }
                }
            }

            return DefaultResponse != null ? DefaultResponse.PopupContent : new PopupContentLocalizationData();
        }
    }
}
