/*
 * Bundles the map cache repository, the object repository and its two extensions behind one access
 * point, and the handlers' InitAccess methods take it. The two extensions are members here, yet
 * each also takes this interface in its own InitAccess, so they reach the repositories through it.
 */
using Common.Logic.MapCache;
using LpClient.GalaxyMap.Manager.MapSystem.Repository;
using LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access.Component
{
    public interface IMapRepositoryAccess
    {
        IMapCacheRepository CacheRepository { get; }
        IMapObjectRepository ObjectRepository { get; }
        IMapObjectRepositoryExtension ObjectRepositoryExtension { get; }
        IMapObjectRepositoryExtensionOwn ObjectRepositoryExtensionOwn { get; }

        /// <summary>
        /// All four repositories arrive in one call, in the same order as the properties.
        /// </summary>
        void InitAccess(
            IMapCacheRepository mapCacheRepository,
            IMapObjectRepository mapObjectRepository,
            IMapObjectRepositoryExtension mapObjectRepositoryExtension,
            IMapObjectRepositoryExtensionOwn mapObjectRepositoryExtensionOwn
        );
    }
}
