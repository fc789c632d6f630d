/*
 * Reports whether a building is selected; HasSelectedBuilding defaults to false.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    public class CurrentSelectedBuildingChangedEvent : GameEvent
    {
        public bool HasSelectedBuilding = false;
    }
}
