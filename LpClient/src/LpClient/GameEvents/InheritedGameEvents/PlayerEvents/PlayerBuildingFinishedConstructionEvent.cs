/*
 * Carries one building in a public field, assigned by the constructor and open to later
 * reassignment.
 */
using CommonData.EntityCommons;

namespace LpClient.GameEvents.InheritedGameEvents.PlayerEvents
{
    public class PlayerBuildingFinishedConstructionEvent : GameEvent
    {
        public BuildingCommon Building;

        public PlayerBuildingFinishedConstructionEvent(BuildingCommon building)
        {
            Building = building;
        }
    }
}
