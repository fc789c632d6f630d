/*
 * Recycles all map objects, using repository access wired in through InitAccess.
 */
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public interface IClusterHandler
    {
        void RecycleAllObjects();

        void InitAccess(IMapRepositoryAccess mapRepositoryAccess);
    }
}
