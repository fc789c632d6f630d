using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GameState;
using UnityEngine;

namespace Example
{
    // "_MergeScene": the galaxy map's search manager, and the mark that a player search's targets wear.
    public static partial class ExampleStart
    {
        static partial void BuildMapObjects(GameStateManager manager)
        {
            new GameObject("MapSearchManager").AddComponent<MapSearchManager>();
            Mesh(Child(Object.FindObjectOfType<PlayerShape>().CampaignPlayerTargetIndicatorPrefab, "Mesh"));
        }
    }
}
