/*
 * Groups the map cache repository, the object repository and its two extensions behind read-only
 * getters. Nothing is set at construction, so all four stay null until InitAccess assigns them in
 * one call. A later call replaces all four. The getters return the stored references, so callers
 * share the instances passed in.
 */
using Common.Logic.MapCache;
using LpClient.GalaxyMap.Manager.MapSystem.Repository;
using LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public class MapRepositoryAccess:IMapRepositoryAccess
    {
        public IMapCacheRepository CacheRepository {
            get { return _cacheRepository; }
        }

        public IMapObjectRepository ObjectRepository {
            get { return _objectRepository; }
        }

        public IMapObjectRepositoryExtension ObjectRepositoryExtension {
            get { return _objectRepositoryExtension; }
        }

        public IMapObjectRepositoryExtensionOwn ObjectRepositoryExtensionOwn {
            get { return _objectRepositoryExtensionOwn; }
        }

        private IMapCacheRepository _cacheRepository;
        private IMapObjectRepository _objectRepository;
        private IMapObjectRepositoryExtension _objectRepositoryExtension;
        private IMapObjectRepositoryExtensionOwn _objectRepositoryExtensionOwn;

        /// <summary>
        /// Assigns all four without checks, so a null argument makes the matching getter return
        /// null.
        /// </summary>
        public void InitAccess(IMapCacheRepository mapCacheRepository, IMapObjectRepository mapObjectRepository,IMapObjectRepositoryExtension mapObjectRepositoryExtension,IMapObjectRepositoryExtensionOwn mapObjectRepositoryExtensionOwn)
        {
            _cacheRepository = mapCacheRepository;
            _objectRepository = mapObjectRepository;
            _objectRepositoryExtension = mapObjectRepositoryExtension;
            _objectRepositoryExtensionOwn = mapObjectRepositoryExtensionOwn;
        }
    }
}
