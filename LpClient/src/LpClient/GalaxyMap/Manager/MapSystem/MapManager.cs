/*
 * Holds one shared set of galaxy map handlers, repositories, camera, object container and config.
 * Initialize creates the instance with fresh handlers and repositories and the shared config; a
 * later call keeps everything and only purges the object repository. SetCamera and
 * SetObjectContainer must run before InitializeAccess, which packs the current values into access
 * objects and gives them to each handler and repository. Dispose drops the instance, after which
 * Instance throws until Initialize runs again.
 */
using System;
using Common.Configurations;
using Common.Constants;
using Common.Logic.MapCache;
using LpClient.GalaxyMap.Manager.MapSystem.Access;
using LpClient.GalaxyMap.Manager.MapSystem.Handler;
using LpClient.GalaxyMap.Manager.MapSystem.MapCamera;
using LpClient.GalaxyMap.Manager.MapSystem.Repository;
using LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem
{
    public class MapManager
    {
        /// <summary>
        /// Null means never initialised or disposed; IsInitialized and Instance both test this
        /// field.
        /// </summary>
        private static MapManager _instance;

        private MapManager(IClusterHandler iClusterHandler, IAreaHandler iAreaHandler, IMapObjectHandler iObjectHandler, IMapCacheRepository cacheRepository, IMapObjectRepository objectRepository, IMapObjectRepositoryExtension objectRepositoryExtension, IMapObjectRepositoryExtensionOwn objectRepositoryExtensionOwn)
        {
            ClusterHandler = iClusterHandler;
            AreaHandler = iAreaHandler;
            ObjectHandler = iObjectHandler;

            CacheRepository = cacheRepository;
            ObjectRepository = objectRepository;
            ObjectRepositoryExtension = objectRepositoryExtension;
            ObjectRepositoryExtensionOwn = objectRepositoryExtensionOwn;
        }

        public static bool IsInitialized
        {
            get { return _instance != null; }
        }

        public static MapManager Instance
        {
            get
            {
                // Instance never creates the object itself, so callers that may run before setup
                // should check IsInitialized to avoid the exception.
                if (_instance == null)
                {
                    throw new InvalidOperationException("Initialize MapManager with proper handlers and repositories first");
                }

                return _instance;
            }
        }

        public IClusterHandler ClusterHandler { get; private set; }

        public IAreaHandler AreaHandler { get; private set; }

        public IMapObjectHandler ObjectHandler { get; private set; }

        public IMapCacheRepository CacheRepository { get; private set; }

        public IMapObjectRepository ObjectRepository { get; private set; }

        public IMapObjectRepositoryExtension ObjectRepositoryExtension { get; private set; }

        public IMapObjectRepositoryExtensionOwn ObjectRepositoryExtensionOwn { get; private set; }

        public IMapCamera Camera { get; private set; }

        // parent
        public Transform ObjectContainer { get; private set; }

        public GalaxyMapConfig Config { get; private set; }

        public GalaxyMapConstant Constant { get; private set; }

        public static void Initialize()
        {
            // A repeat call keeps the existing handlers, camera, container and config, and does
            // not reload the config; only the object repository is emptied.
            if (_instance != null)
            {
                _instance.ObjectRepository.PurgeRepository();
                return;
            }

            _instance = new MapManager(new ClusterHandler(), new AreaHandler(), new MapObjectHandler(), new MapCacheRepository(), new MapObjectRepository(), new MapObjectRepositoryExtension(), new MapObjectRepositoryExtensionOwn());
            _instance.SetConfig(GalaxyMapConfig.Instance);
        }

        public static void InitializeMapDebug()
        {
            // Unlike Initialize, this always replaces any existing instance, without purging the
            // previous object repository.
            _instance = new MapManager(new ClusterHandler(), new AreaHandler(), new MapObjectHandler(), new MapCacheRepository(), new MapObjectRepository(), new MapObjectRepositoryExtension(), new MapObjectRepositoryExtensionOwn());
            _instance.SetConfig(GalaxyMapConfig.Instance);
        }

        public void SetConfig(GalaxyMapConfig config)
        {
            Config = config;
            // Constant is cached from the config, so it always matches the config passed in last.
            Constant = config.GalaxyMapConstant;
        }

        public void SetCamera(Camera mapCamera)
        {
            // The wrapper records the camera's current position as the base for focusing, so call
            // this while the camera sits at its base position.
            Camera = new MapCamera.MapCamera(mapCamera);
        }

        public void SetObjectContainer(Transform mapObjectContainer)
        {
            ObjectContainer = mapObjectContainer;
        }

        /// <summary>
        /// Makes sure all repositories and handlers have access to each other
        /// </summary>
        public void InitializeAccess()
        {
            // Camera and ObjectContainer are read here as they are at this moment, so set both
            // before calling this method; if either is unset, null is passed along.
            var repositoryAccess = MapAccessFactory.InitMapRepositoryAccess(CacheRepository, ObjectRepository, ObjectRepositoryExtension, ObjectRepositoryExtensionOwn);
            var handlerAccess = MapAccessFactory.InitMapHandlerAccess(ClusterHandler, AreaHandler, ObjectHandler);
            var objectContainerAccess = MapAccessFactory.InitMapObjectContainerAccess(ObjectContainer);
            var cameraAccess = MapAccessFactory.InitMapCameraAccess(Camera);
            var configAccess = MapAccessFactory.InitMapConfigAccess(Config, Constant);

            // Each handler gets only the access groups it uses; the cluster handler gets
            // repository access alone.
            ClusterHandler.InitAccess(repositoryAccess);
            AreaHandler  .InitAccess(repositoryAccess, handlerAccess, cameraAccess, configAccess);
            ObjectHandler.InitAccess(repositoryAccess, objectContainerAccess, cameraAccess, configAccess);

            // The two extensions receive repository access, through which the own-player extension
            // reaches the general extension and the object repository.
            CacheRepository.InitAccess();
            ObjectRepository.InitAccess();
            ObjectRepositoryExtension.InitAccess(repositoryAccess);
            ObjectRepositoryExtensionOwn.InitAccess(repositoryAccess);
        }

        public static void Dispose()
        {
            // Only the reference is cleared; the handlers and repositories are not purged here.
            _instance = null;
        }
    }
}
