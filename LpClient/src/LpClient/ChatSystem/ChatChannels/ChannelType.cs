/*
 * Chat channel kinds with explicit values from 0 to 3.
 */
namespace LpClient.ChatSystem.ChatChannels
{
    public enum ChannelType
    {
        Alliance = 0,
        Friend = 1,
        Event = 2,
        Global = 3,
    }
}
