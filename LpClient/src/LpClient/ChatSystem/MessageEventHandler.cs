/*
 * Parameterless delegate for chat message notifications that carry no payload.
 */
namespace LpClient.ChatSystem
{
    public delegate void MessageEventHandler();
}
