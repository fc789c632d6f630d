/*
 * Exposes the transform given to InitAccess as ObjectContainer. It is null until InitAccess runs
 * and is replaced by each later call.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public class MapObjectContainerAccess:IMapObjectContainerAccess
    {
        public Transform ObjectContainer {
            get { return _objectContainer; }
        }

        private Transform _objectContainer;

        public void InitAccess(Transform objectContainer)
        {
            _objectContainer = objectContainer;
        }
    }
}
