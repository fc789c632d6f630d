/*
 * Wraps a Unity camera, exposing its orthographic size as Zoom and its transform position as
 * Position. It records the position at construction as OriginalPosition, the base that map
 * focusing adds offsets to.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.MapCamera
{
    public class MapCamera : IMapCamera
    {
        public MapCamera(Camera mapCamera)
        {
            UnityCamera = mapCamera;
            OriginalPosition = mapCamera.transform.position;
        }

        public Camera UnityCamera { get; set; }

        public float Zoom
        {
            get { return UnityCamera.orthographicSize; }
            set { UnityCamera.orthographicSize = value; }
        }

        public Vector3 Position
        {
            get { return UnityCamera.transform.position; }
            set { UnityCamera.transform.position = value; }
        }

        public Vector3 OriginalPosition { get; set; }
    }
}
