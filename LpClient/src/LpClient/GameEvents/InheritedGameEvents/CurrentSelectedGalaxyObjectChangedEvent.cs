/*
 * Reports whether a galaxy object is selected; HasSelectedObject defaults to false.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    public class CurrentSelectedGalaxyObjectChangedEvent : GameEvent
    {
        public bool HasSelectedObject = false;
    }
}
