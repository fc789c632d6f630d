/*
 * Gathers the cluster, area and map object handlers behind one access point. InitAccess takes all
 * three in cluster, area, object order, which differs from the property order.
 */
using LpClient.GalaxyMap.Manager.MapSystem.Handler;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public interface IMapHandlerAccess
    {
        IAreaHandler AreaHandler { get; }
        IClusterHandler ClusterHandler { get; }
        IMapObjectHandler ObjectHandler { get; }
        void InitAccess(
            IClusterHandler clusterHandler,
            IAreaHandler areaHandler,
            IMapObjectHandler objectHandler
        );
    }
}
