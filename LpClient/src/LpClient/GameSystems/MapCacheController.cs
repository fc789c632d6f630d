/*
 * Initialize only calls DestroyCache on the MapManager's cache repository.
 */
using LpClient.GalaxyMap.Manager.MapSystem;

namespace LpClient.GameSystems
{
    public class MapCacheController
    {
        public static void Initialize()
        {
            MapManager.Instance.CacheRepository.DestroyCache();
        }
    }
}
