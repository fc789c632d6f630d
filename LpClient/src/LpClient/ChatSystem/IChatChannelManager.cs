namespace LpClient.ChatSystem
{
    /// <summary>
    /// The chat channel manager as other parts see it.
    /// </summary>
    public interface IChatChannelManager
    {
    }
}
