/*
 * Map camera state: zoom level, current position and an original position, all settable.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.MapCamera
{
    public interface IMapCamera
    {
        float Zoom { get; set; }
        Vector3 Position { get; set; }
        Vector3 OriginalPosition { get; set; }
    }
}
