/*
 * Building has a public setter and stays null until a caller assigns it, because the constructor
 * takes no arguments.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.BuildingEvents
{
    public class BuildingExternallyDestroyedEvent : GameEvent
    {
        public BuildingExternallyDestroyedEvent() { }

        public BuildingCommon Building { get; set; }
    }
}
