/*
 * Data-free signal; listeners respond to its type alone.
 */
namespace LpClient.GameEvents.InheritedGameEvents.SceneEvents
{
    public class BuildSceneLoadedEvent : GameEvent { }
}
