/*
 * Static helpers that each create one access object with new, initialize it from the arguments and
 * return it. Callers get a populated instance in one call instead of constructing and initializing
 * separately. Every call makes a fresh instance, and nothing is cached or shared between calls.
 * Arguments pass through without validation, so null arguments give access objects whose getters
 * return null.
 */
using Common.Configurations;
using Common.Constants;
using Common.Logic.MapCache;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Manager.MapSystem.Handler;
using LpClient.GalaxyMap.Manager.MapSystem.MapCamera;
using LpClient.GalaxyMap.Manager.MapSystem.Repository;
using LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access
{
    public class MapAccessFactory
    {
        public static MapRepositoryAccess InitMapRepositoryAccess(IMapCacheRepository mapCacheRepository,
                                                                  IMapObjectRepository mapObjectRepository,
                                                                  IMapObjectRepositoryExtension mapObjectRepositoryExtension,IMapObjectRepositoryExtensionOwn mapObjectRepositoryExtensionOwn)
        {
            MapRepositoryAccess mapRepositoryAccess = new MapRepositoryAccess();
            mapRepositoryAccess.InitAccess(mapCacheRepository, mapObjectRepository,mapObjectRepositoryExtension,mapObjectRepositoryExtensionOwn);

            return mapRepositoryAccess;
        }

        /// <summary>
        /// Takes the handlers in the order cluster, area, object, the same order as
        /// MapHandlerAccess.InitAccess.
        /// </summary>
        public static MapHandlerAccess InitMapHandlerAccess(IClusterHandler clusterHandler,
                                                             IAreaHandler areaHandler,
                                                             IMapObjectHandler objectHandler)
        {
            MapHandlerAccess mapHandlerAccess = new MapHandlerAccess();
            mapHandlerAccess.InitAccess(clusterHandler, areaHandler, objectHandler);

            return mapHandlerAccess;
        }

        public static MapConfigAccess InitMapConfigAccess(GalaxyMapConfig config, GalaxyMapConstant constant)
        {
            MapConfigAccess mapConfigAccess = new MapConfigAccess();
            mapConfigAccess.InitAccess(config, constant);

            return mapConfigAccess;
        }


        public static MapObjectContainerAccess InitMapObjectContainerAccess(Transform mapContainer)
        {
            MapObjectContainerAccess mapObjectContainerAccess = new MapObjectContainerAccess();
            mapObjectContainerAccess.InitAccess(mapContainer);

            return mapObjectContainerAccess;
        }

        /// <summary>
        /// Calls InitCameraAccess, which is the initializer MapCameraAccess provides under that
        /// name.
        /// </summary>
        public static MapCameraAccess InitMapCameraAccess(IMapCamera mapCamera)
        {
            MapCameraAccess mapCameraAccess = new MapCameraAccess();
            mapCameraAccess.InitCameraAccess(mapCamera);
            return mapCameraAccess;
        }
    }
}
