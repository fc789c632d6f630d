using LpClient.GameEvents;
using LpClient.UIRevamped.ActivityLog;

namespace LpClient.Initialization
{
    /// <summary>
    /// Hands the activity log the alliance state held in the static ClientCache.
    /// </summary>
    public class ClientCacheWrapper : IClientCache
    {
        public bool IsInAlliance
        {
            get { return ClientCache.IsInAlliance; }
        }

        public bool CanJoinAlliance
        {
            get { return ClientCache.OwnBuildingManager.CanJoinAlliance; }
        }
    }
}
