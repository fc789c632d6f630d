using System.Linq;
using LpClient.GameState;
using LpClient.GameState.ViewState;

namespace Example
{
    // The big event and the alliance event: their main buildings in the event's view (with their combat
    // parts), beside the FFA event's.
    public static partial class ExampleStart
    {
        static partial void BuildBigEventObjects(GameStateManager manager)
        {
            var view = manager.ViewStateController.GetComponent<ViewStateController>();
            var target = view.SceneContainers[1].Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            var mains = new[] { CommonData.TypeEnums.BuildingType.EventMainBuildingCluster, CommonData.TypeEnums.BuildingType.EventMainBuildingInvasion }
                .Select(BuildingPrefab).ToArray();
            foreach (var main in mains)
            {
                CombatBuilding(main);
            }
            target.BuildingVisualPrefabArray = target.BuildingVisualPrefabArray.Concat(mains.Select(main => main.transform)).ToArray();
        }
    }
}
