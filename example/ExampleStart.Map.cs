using LpClient.GameState;
using UnityEngine;

namespace Example
{
    // "_MergeScene": the galaxy map's search manager.
    public static partial class ExampleStart
    {
        static partial void BuildMapObjects(GameStateManager manager)
        {
            new GameObject("MapSearchManager").AddComponent<LpClient.GalaxyMap.SearchSystem.MapSearchManager>();
        }
    }
}
