/*
 * IsOwnPlayer defaults to false until a caller sets it.
 */
namespace LpClient.GameEvents.InheritedGameEvents.PlayerEvents
{
    public class PlayerInfoChangeEvent : GameEvent
    {
        public bool IsOwnPlayer { get; set; }
    }
}
