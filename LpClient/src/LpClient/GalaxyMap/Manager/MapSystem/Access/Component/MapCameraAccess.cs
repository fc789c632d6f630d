/*
 * Stores the camera passed to InitCameraAccess and exposes it read-only. Camera is null until
 * InitCameraAccess runs, and each later call replaces it.
 */
using LpClient.GalaxyMap.Manager.MapSystem.MapCamera;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public class MapCameraAccess : IMapCameraAccess
    {
        public IMapCamera Camera {
            get { return _camera; }
        }

        private IMapCamera _camera;

        public void InitCameraAccess(IMapCamera camera)

        {
            _camera = camera;
        }
    }
}
