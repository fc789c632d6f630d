/*
 * Holds the galaxy map config and constant, which InitAccess supplies together, and exposes both
 * as get-only properties.
 */
using Common.Configurations;
using Common.Constants;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public interface IMapConfigAccess
    {
        GalaxyMapConfig Config { get; }
        GalaxyMapConstant Constant { get; }
        void InitAccess(
            GalaxyMapConfig config,
            GalaxyMapConstant constant
        );
    }
}
