/*
 * Paired subscribe and unsubscribe hooks for reacting to the galaxy map starting.
 */
namespace LpClient.GalaxyMap.GameController
{
    public interface IGalaxyMapStartSubscriber
    {
        void Subscribe();
        void Unsubscribe();
    }
}
