/*
 * Holds chat limits: entry and member caps per channel, message counts to fetch or store for
 * global, event, alliance and friend chat, an event chat lifetime in hours, and the list of global
 * chat languages.
 */
using SubServerCommon.Utilities;
using System.Xml.Serialization;

public class ChatConstant : ConfigBase
{
    public ChatConstant()
    { }

    public int MaxChatEntriesOnChannel { get; set; }
    public int MaxMembersOnGlobalChatChannel { get; set; }

    /// <summary>
    /// Get and store limits are separate values, and nothing in this type keeps the get limit at or
    /// below the store limit.
    /// </summary>
    public int MaxGlobalChatMessagesToGet { get; set; }
    public int MaxGlobalChatMessagesToStore { get; set; }

    public string[] GlobalChatLanguages { get; set; }

    public int EventChatTimeToLiveHours { get; set; }
    public int MaxEventChatMessagesToGet { get; set; }
    public int MaxEventChatMessagesToStore { get; set; }

    public int AllianceChatMessagesToFetch { get; set; }
    public int FriendChatMessagesToFetch { get; set; }
}
