/*
 * Bundles the cluster, area and map-object handlers behind read-only properties. InitAccess sets
 * all three together. They are null before it runs, and each later call replaces them as a set.
 * InitAccess takes the cluster handler before the area handler, the reverse of the property order.
 */
using LpClient.GalaxyMap.Manager.MapSystem.Handler;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public class MapHandlerAccess : IMapHandlerAccess
    {
        public IAreaHandler AreaHandler
        {
            get { return _areaHandler; }
        }

        public IClusterHandler ClusterHandler
        {
            get { return _clusterHandler; }
        }

        public IMapObjectHandler ObjectHandler
        {
            get { return _objectHandler; }
        }

        private IClusterHandler _clusterHandler;
        private IAreaHandler _areaHandler;
        private IMapObjectHandler _objectHandler;

        public void InitAccess(IClusterHandler clusterHandler, IAreaHandler areaHandler, IMapObjectHandler objectHandler)
        {
            _clusterHandler = clusterHandler;
            _areaHandler = areaHandler;
            _objectHandler = objectHandler;
        }
    }
}
