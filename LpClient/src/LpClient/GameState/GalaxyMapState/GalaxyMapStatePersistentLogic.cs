/*
 * Asks for a reload on every switch until a player exists, then once more on the first switch
 * after creation, and never again after that.
 */
using LpClient.GameEvents;

namespace LpClient.GameState.GalaxyMapState
{
    public class GalaxyMapStatePersistentLogic : IGameStatePersistentLogic
    {
        private bool _mapLoaded;

        public bool NeedReload()
        {
            if (!_mapLoaded)
            {
                if (ClientCache.IsPlayerCreated)
                {
                    _mapLoaded = true;
                }
                return true;
            }
            return false;
        }
    }
}
