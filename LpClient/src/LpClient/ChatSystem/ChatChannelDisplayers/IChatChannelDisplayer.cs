/*
 * Displays one chat channel after Initialize and reports which channel type it handles.
 */
using LpClient.ChatSystem.ChatChannels;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public interface IChatChannelDisplayer
    {
        void Initialize(ChatChannel chatChannel);
        ChannelType ChannelType { get; }
    }
}
