/*
 * Stores the map camera passed to InitCameraAccess and exposes it through Camera.
 */
using LpClient.GalaxyMap.Manager.MapSystem.MapCamera;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public interface IMapCameraAccess
    {
        IMapCamera Camera { get; }
        void InitCameraAccess(
            IMapCamera camera
        );
    }
}
