/*
 * Exposes the Transform used as the map objects' container, set through InitAccess.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public interface IMapObjectContainerAccess
    {
        Transform ObjectContainer { get; }
        void InitAccess(Transform objectContainer);
    }
}
