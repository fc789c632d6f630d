/*
 * Holds the galaxy map config and constant and exposes both read-only. Both are null until
 * InitAccess runs, and a later call overwrites the pair.
 */
using Common.Configurations;
using Common.Constants;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public class MapConfigAccess:IMapConfigAccess
    {
        public GalaxyMapConfig Config {
            get { return _config; }
        }

        public GalaxyMapConstant Constant
        {
            get { return _constant; }
        }

        private GalaxyMapConfig _config;
        private GalaxyMapConstant _constant;

        public void InitAccess(GalaxyMapConfig config, GalaxyMapConstant constant)
        {
            _config = config;
            _constant = constant;
        }
    }
}
