/*
 * Wrapper holding a settable array of chat message records.
 */
using CommonData.EntityCommons;

namespace LpClient.ChatSystem.ChatChannels
{
    public class PersistentChatMessages
    {
        public ChatMessageCommon[] ChatMessages { get; set; }
        public PersistentChatMessages()
        {
        }
    }
}
