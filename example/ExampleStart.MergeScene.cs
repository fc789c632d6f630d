/*
 * Builds the merge scene in code: a Zenject scene context first, then a GameStateManager whose
 * state controllers, camera, input handlers, map loader, object pools, shape shifter and loading
 * cover are created and wired field by field, and last a StartingState that enters the galaxy map.
 * Almost every object is created inactive, given its components and fields, and only then
 * activated, because Unity defers Awake and OnEnable on an inactive object until it is switched
 * on. The area objects come from void partial methods called in a fixed order while the manager
 * object is still inactive. Prefabs are loaded from Resources and completed in memory with the
 * children and components that the pools and shapes read.
 */
using System;
using System.Linq;
using LpClient.GameEvents.Subscribers;
using LpClient.GameState;
using LpClient.GameState.AttackState;
using LpClient.GameState.BuildState;
using LpClient.GameState.GalaxyMapState;
using LpClient.GameState.ViewState;
using LpClient.GameState.LoadingTransition;
using LpClient.GameSystems;
using LpClient.GalaxyMap.GameController;
using LpClient.Initialization;
using LpClient.UIRevamped.ActivityLog;
using UnityEngine;
using Zenject;

namespace Example
{
    // "_MergeScene": the state machine, the galaxy map and its managers.
    public static partial class ExampleStart
    {
        /// <summary>
        /// Void partial methods with no access modifier: each call to one compiles to nothing
        /// unless some part of this class gives it a body. Each takes the still-inactive manager,
        /// so whatever it adds is in place before the manager wakes.
        /// </summary>
        static partial void BuildSharedManagers(GameStateManager manager);
        static partial void BuildStationObjects(GameStateManager manager);
        static partial void BuildBuildMenuObjects(GameStateManager manager);
        static partial void BuildViewAndAttackObjects(GameStateManager manager);
        static partial void BuildAllianceObjects(GameStateManager manager);
        static partial void BuildSocialObjects(GameStateManager manager);
        static partial void BuildMapObjects(GameStateManager manager);
        static partial void BuildRewardObjects(GameStateManager manager);
        static partial void BuildTutorialObjects(GameStateManager manager);
        static partial void BuildEventObjects(GameStateManager manager);
        static partial void BuildBigEventObjects(GameStateManager manager);
        static partial void BuildAllianceWindowObjects(GameStateManager manager);
        static partial void BuildActivityLogObjects(GameStateManager manager);
        // The alliance area's shapes (ExampleStart.Alliance.cs).
        static partial void AllianceShapes(GameObject shifter);
        /// <summary>
        /// EventShapes is called from ShapeShifter with the inactive shifter object.
        /// EventObjectPrefabs is called from GalaxyObjectPrefab once the object's event slot
        /// manager, timer and health bar prefabs are assigned.
        /// </summary>
        static partial void EventShapes(GameObject shifter);
        static partial void EventObjectPrefabs(LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObject galaxyObject);

        // "_MergeScene": the state machine with its controllers, started in its initial state.
        static void BuildMergeScene()
        {
            // Runs before the manager object exists, so the activity log, installer, context and
            // subscriber objects are all created before any controller below.
            BuildSceneContext();

            var managerObject = new GameObject("GameStateManager");
            // The manager object stays inactive until every area has added its objects. It is
            // switched on only near the end, so the Awake of the GameStateManager and its
            // controllers sees every field assigned here.
            managerObject.SetActive(false);
            var manager = managerObject.AddComponent<GameStateManager>();
            // Each controller comes from Controller<T>, given its name and the inactive manager
            // object, and the returned value is what the manager stores.
            manager.BuildStateController = Controller<BuildStateController>("BuildStateController", managerObject);
            manager.ViewStateController = Controller<ViewStateController>("ViewStateController", managerObject);
            manager.GalaxyMapStateController = Controller<GalaxyMapStateController>("GalaxyMapStateController", managerObject);
            // The map controller's component is fetched once and then receives the camera,
            // containers, starter and UI roots set below.
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>();
            new GameObject("GestureProcessingWrapper").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.GestureProcessingWrapper>();
            var camera = new GameObject("MainCamera").AddComponent<Camera>();
            // The MainCamera tag makes Unity's Camera.main return this camera.
            camera.tag = "MainCamera";
            galaxyMap.MainCamera = camera;
            // This same gesture handler also becomes the touch handler's map input below, so map
            // gestures and the map controller share one handler.
            galaxyMap.CameraGestureInputHandler = camera.gameObject.AddComponent<LpClient.NewInputSystem.CameraGestureInputHandler>();
            var galaxyMapContainer = new GameObject("GalaxyMapContainer");
            galaxyMap.SceneContainers = new[] { galaxyMapContainer.transform };
            var touch = new GameObject("MapTouchHandler");
            // The touch object is kept inactive and placed under the map container while its two
            // input handlers are assigned.
            touch.SetActive(false);
            touch.transform.SetParent(galaxyMapContainer.transform);
            var touchHandler = touch.AddComponent<LpClient.GalaxyMap.Manager.MapCameraHandler.MapTouchHandler>();
            touchHandler.MapGestureInputHandler = galaxyMap.CameraGestureInputHandler;
            touchHandler.OverviewGestureInputHandler = new GameObject("OverviewGestureInput").AddComponent<LpClient.NewInputSystem.CameraGestureInputHandler>();
            // The overview input object was active when its handler was added, so its Awake has
            // already run. Switching it off here, before the touch object wakes, leaves the map
            // handler as the only active one of the two.
            touchHandler.OverviewGestureInputHandler.gameObject.SetActive(false);
            touch.SetActive(true);
            // Galaxy objects live in their own child of the map container, which the map access
            // initializer receives as its object container.
            var mapObjects = new GameObject("GalaxyObjects");
            mapObjects.transform.SetParent(galaxyMapContainer.transform);
            var mapAccess = new GameObject("MapAccessInitializer");
            // Held inactive until the camera and object container are set, then switched on.
            mapAccess.SetActive(false);
            var mapAccessInitializer = mapAccess.AddComponent<LpClient.GalaxyMap.Manager.MapSystem.Access.MapAccessInitializer>();
            mapAccessInitializer.MapCamera = camera;
            mapAccessInitializer.ObjectContainer = mapObjects.transform;
            mapAccess.SetActive(true);
            // The loader, pools and shape shifter are each created and activated inside their own
            // method, in this order, before the nebula manager and map starter are added.
            DynamicLoader(galaxyMapContainer.transform);
            PrefabPools();
            ShapeShifter();
            new GameObject("NebulaManager").AddComponent<LpClient.GalaxyMap.Manager.NebulaManager>().transform.SetParent(galaxyMapContainer.transform);
            galaxyMap.SceneStarter = new GameObject("GalaxyMapStart").AddComponent<LpClient.GalaxyMap.GameController.GalaxyMapStart>();
            galaxyMap.MainUiRoot = new GameObject("GalaxyMapUiRoot").transform;
            galaxyMap.UiContainer = new GameObject("GalaxyMapUi");
            new GameObject("CameraWrapper").AddComponent<LpClient.CameraWrapper>();
            // The attack controller is created the same way as the other three, after the map
            // objects are in place.
            manager.AttackStateController = Controller<AttackStateController>("AttackStateController", managerObject);
            manager.LoadingManager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
            // The loading cover: hidden, its animator in the controller's idle state.
            var loadingWrapper = new GameObject("LoadingWrapper");
            loadingWrapper.transform.SetParent(manager.LoadingManager.transform);
            // The wrapper is switched off before its animator is added and is never switched on
            // here. The cover therefore starts hidden, and its animator runs only once something
            // activates the wrapper.
            loadingWrapper.SetActive(false);
            manager.LoadingManager.LoadingWrapper = loadingWrapper;
            manager.LoadingManager.LoadingAnimator = loadingWrapper.AddComponent<Animator>();
            manager.LoadingManager.LoadingAnimator.runtimeAnimatorController = LoadingCoverAnimation();
            // The UI blocker is a bare transform with no components.
            manager.LoadingUIBlocker = new GameObject("LoadingUIBlocker").transform;
            // The objects of each area, one file an area (ExampleStart.<Area>.cs).
            BuildSharedManagers(manager);
            BuildStationObjects(manager);
            BuildBuildMenuObjects(manager);
            BuildViewAndAttackObjects(manager);
            BuildAllianceObjects(manager);
            BuildSocialObjects(manager);
            BuildMapObjects(manager);
            BuildRewardObjects(manager);
            BuildTutorialObjects(manager);
            BuildEventObjects(manager);
            BuildBigEventObjects(manager);
            BuildAllianceWindowObjects(manager);
            BuildActivityLogObjects(manager);
            // FinishSharedManagers runs after every area method, still before the manager object
            // is activated.
            FinishSharedManagers();
            managerObject.SetActive(true);

            var starting = new GameObject("StartingState");
            // Created only once the manager is active, and kept inactive until InitialState is
            // set, so its Awake already sees GalaxyMap as the state to enter.
            starting.SetActive(false);
            starting.AddComponent<StartingState>().InitialState = GameState.GalaxyMap;
            starting.SetActive(true);
        }

        // The loading cover's animator controller: idle in "None", StartAnimation covers the screen
        // ("transition_Middle" after the cover has slid in), StopAnimation uncovers it back to "None".
        static RuntimeAnimatorController LoadingCoverAnimation()
        {
            // Worked cycle: from None, StartAnimation moves to transition_In. It reaches
            // transition_Middle by itself after 0.5 and waits there. StopAnimation moves to
            // transition_Out, which returns to None after another 0.5. A stop that comes during
            // transition_In has no transition from that state.
            var controller = new RuntimeAnimatorController { name = "LoadingCover", defaultState = "None" };
            controller.AddTransition("None", "transition_In", "StartAnimation");
            // A null trigger with a time value makes a timed step. No trigger is needed to leave
            // transition_In or transition_Out.
            controller.AddTransition("transition_In", "transition_Middle", null, 0.5f);
            controller.AddTransition("transition_Middle", "transition_Out", "StopAnimation");
            controller.AddTransition("transition_Out", "None", null, 0.5f);
            return controller;
        }

        // The scene's Zenject context with its MergeSceneInstaller: the installer's inspector fields
        // are the activity log view and the two map start subscribers, whose objects are enabled
        // only after the install has injected them (Zenject's context runs first in the scene).
        static void BuildSceneContext()
        {
            var installerObject = new GameObject("MergeSceneInstaller");
            // The installer is inactive while its three fields are filled, then switched on just
            // before the context is built.
            installerObject.SetActive(false);
            var installer = installerObject.AddComponent<MergeSceneInstaller>();
            // ActivityLog() switches the log object on before it returns. The log is therefore
            // live before the installer and context are.
            installer.ActivityLogDisplayer = ActivityLog();
            var normal = new GameObject("NormalSubscriber");
            // Both subscriber objects are created inactive, and nothing in this method switches
            // them on. Their components are added only so the installer can hold references to
            // them.
            normal.SetActive(false);
            installer.NormalSubscriber = normal.AddComponent<NormalSubscriber>();
            var tutorial = new GameObject("TutorialSubscriber");
            tutorial.SetActive(false);
            installer.TutorialSubscriber = tutorial.AddComponent<TutorialSubscriber>();
            installerObject.SetActive(true);

            var contextObject = new GameObject("SceneContext");
            contextObject.SetActive(false);
            // The installer joins the context's Installers list while the context is inactive, so
            // the list is complete when the context's Awake runs on activation.
            contextObject.AddComponent<SceneContext>().Installers.Add(installer);
            contextObject.SetActive(true);

            // The normal subscriber for a created player, else the tutorial one.
            var subscribers = new GameObject("SubscribersManager");
            subscribers.SetActive(false);
            // The manager receives the two GameObjects, not their components, and both are still
            // inactive.
            var subscribersManager = subscribers.AddComponent<SubscribersManager>();
            subscribersManager.Normal = normal;
            subscribersManager.Tutorial = tutorial;
            subscribers.SetActive(true);
        }

        // The galaxy map's loader of clusters and areas around the camera, with its inspector values.
        static void DynamicLoader(Transform container)
        {
            var loaderObject = new GameObject("GalaxyMapDynamicLoader");
            // Parented under the map container and held inactive until all its inspector values
            // are set.
            loaderObject.SetActive(false);
            loaderObject.transform.SetParent(container);
            var loader = loaderObject.AddComponent<LpClient.GalaxyMap.Manager.GalaxyMapDynamicLoader>();
            // These are plain inspector values. The big-object zoom starting point (120) lies
            // above the general starting point (60) and below the small-object stopping point
            // (150).
            loader.MinimumFetchFrequency = 2f;
            loader.UpdateFrequency = 0.25f;
            loader.ZoomResolutionSpectrumWidth = 20f;
            loader.ZoomResolutionStartingPoint = 60f;
            loader.BigObjZoomResolutionStartingPoint = 120f;
            loader.ZoomResolutionForSmallObjectsStoppingPoint = 150f;
            loader.GalaxyFetchBaseRadius = 1;
            loader.GalaxyGenerateBaseRadius = 1;
            // The cleanup radius (3) is larger than the fetch, generate and initial inbound radii
            // (1).
            loader.GalaxyCleanUpBaseRadius = 3;
            loader.InitialInboundAreaRadius = 1;
            // Each of the four materials is its own instance from the same shader, so changing one
            // at run time leaves the other three untouched.
            loader.InfoContainerFontMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            loader.InfoContainerBackgroundMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            loader.BigInfoContainerFontMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            loader.BigInfoContainerBackgroundMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            loaderObject.SetActive(true);
        }

        // The scene's object pools, one per pooled prefab, under the pool manager.
        static void PrefabPools()
        {
            var managerObject = new GameObject("PrefabPoolManager");
            managerObject.SetActive(false);
            // The nebula prefab is the object returned by Resources.Load. Its three layer children
            // and its NebulaObject are added to that loaded object in memory before it is pooled.
            var nebula = (GameObject)Resources.Load("Prefabs/GalaxyMap/NebulaObject");
            var layers = new Transform[3];
            for (int i = 0; i < layers.Length; i++)
            {
                // Layers are named Nebula0, Nebula1 and Nebula2 and stored at the same index, so
                // Nebulas[1] is the child named Nebula1.
                var layer = new GameObject("Nebula" + i);
                layer.AddComponent<SpriteRenderer>();
                layer.transform.SetParent(nebula.transform);
                layers[i] = layer.transform;
            }
            nebula.AddComponent<LpClient.GalaxyMap.Objects.NebulaObject>().Nebulas = layers;
            // Pool size limits are 50 nebulas, 200 galaxy objects, 200 orbit slots and 20
            // navigation arrows. Each pool becomes a child of the inactive manager object.
            Pool(managerObject, nebula, 50);
            Pool(managerObject, GalaxyObjectPrefab(), 200);
            Pool(managerObject, OrbitSlotPrefab(), 200);
            Pool(managerObject, NavigationArrowPrefab(), 20);
            // The pool manager component is added only after its four pool children exist, and the
            // object is switched on last.
            managerObject.AddComponent<LpClient.Utility.Pooling.PrefabPoolManager>();
            managerObject.SetActive(true);
        }

        // The bookmarks' navigation arrow: its graphics, arrow mesh and an indicator for each bookmark type.
        static GameObject NavigationArrowPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/MapNavigationArrow");
            // The arrow component goes on the loaded prefab itself, and its graphics container and
            // arrow mesh come from named children.
            var arrow = prefab.AddComponent<LpClient.GalaxyMap.UI.MapNavigationArrow>();
            arrow.GraphicsContainer = Child(prefab, "GraphicsContainer").transform;
            arrow.ArrowRenderer = Mesh(Child(arrow.GraphicsContainer.gameObject, "Arrow"));
            // Makes one indicator per GalaxyBookmarkType value, in the order Enum.GetValues
            // returns (sorted by value). The path appends the value's name, so a value named X
            // loads Prefabs/GalaxyMap/BookmarkIndicatorX.
            arrow.BookmarkIndicators = ((Common.Enum.GalaxyBookmarkType[])Enum.GetValues(typeof(Common.Enum.GalaxyBookmarkType))).Select(type =>
            {
                var indicator = (GameObject)Resources.Load("Prefabs/GalaxyMap/BookmarkIndicator" + type);
                // The result of Mesh is discarded; the call is made only for its effect on the
                // indicator's Mesh child.
                Mesh(Child(indicator, "Mesh"));
                // Every indicator starts with a white tint and tinting switched on.
                return new LpClient.GalaxyMap.UI.BookmarkIndicator { Type = type, IndicatorPrefab = indicator, Tint = Color.white, IsIndicatorTinted = true };
            }).ToArray();
            return prefab;
        }

        // The map object shapes, one child per object type, each with its graphics by level: a
        // manager of the scene beside the prefab pools, outside the map's container (off outside
        // the map), since the map's objects are updated in other states too (a level-up in the
        // station updates the bots, whose shape starts a coroutine).
        static void ShapeShifter()
        {
            var shifterObject = new GameObject("GalaxyObjectShapeShifter");
            // The shifter stays inactive while each shape is added as its child, so no shape wakes
            // before its fields are set.
            shifterObject.SetActive(false);
            // The loading and empty shapes each get a single level-0 graphic, held in a
            // one-element array.
            Shape<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.LoadingShape>(shifterObject).Graphics = new[] { Graphics(0) };
            Shape<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EmptyShape>(shifterObject).Graphics = new[] { Graphics(0) };
            var player = Shape<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.PlayerShape>(shifterObject);
            player.ShowName = true;
            player.ShowLevel = true;
            player.IsSelectable = true;
            player.ShowHighlightRing = true;
            // Players have one graphics entry, for subtype 0, with a level-0 graphic.
            player.Graphics = new[] { new LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.PlayerShape.PlayerGraphics { SubType = 0, Graphics = new[] { Graphics(0) } } };
            // Empty arrays, not null: players get no role graphics and no target-type colours.
            player.RoleGraphics = new LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.PlayerShape.MemberRoleGraphicOnMap[0];
            player.MapTargetTypeColorDefinitions = new LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShape.MapTargetTypeColorDefinition[0];
            player.CampaignPlayerTargetIndicatorPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/CampaignPlayerTargetIndicator");
            // The campaign beacon module is added to the player shape's own object, next to the
            // PlayerShape component.
            var beacon = player.gameObject.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler.CampaignBeaconModule>();
            beacon.BeaconPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/CampaignBeacon");
            beacon.BeaconRippleAnimation = (GameObject)Resources.Load("Prefabs/GalaxyMap/CampaignBeaconRipple");
            var bots = Shape<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.BotsShape>(shifterObject);
            bots.ShowName = true;
            bots.ShowLevel = true;
            bots.IsSelectable = true;
            bots.ShowHighlightRing = true;
            bots.OverseerTint = Color.red;
            // Distinct drops repeated enum values, such as two names sharing one number, so each
            // bots subtype gets exactly one graphics entry.
            bots.Graphics = ((Common.Enum.BotsObjectType[])Enum.GetValues(typeof(Common.Enum.BotsObjectType))).Distinct()
                .Select(type => new LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.BotsShape.BotsGraphics { SubType = type, Graphics = new[] { Graphics(0) } })
                .ToArray();
            bots.MapTargetTypeColorDefinitions = new LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShape.MapTargetTypeColorDefinition[0];
            // Tutorial, map, alliance and event shapes are added after the built-in ones, all as
            // children of the still-inactive shifter.
            TutorialShapes(shifterObject);
            MapShapes(shifterObject);
            AllianceShapes(shifterObject);
            EventShapes(shifterObject);
            // The shape shifter component is added only after all shape children exist, and the
            // object is switched on after its canvas prefab is set.
            var shifter = shifterObject.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter>();
            shifter.WorldSpaceUiCanvas = (GameObject)Resources.Load("Prefabs/GalaxyMap/WorldSpaceUiCanvas");
            shifterObject.SetActive(true);
        }

        /// <summary>
        /// Adds a T to a new child of the shifter named after the type and fills the fields that
        /// every shape shares. The type name also builds the prefab paths: for PlayerShape it loads
        /// Prefabs/GalaxyMap/DisabledPlayerShape and Prefabs/GalaxyMap/PlayerShapeIndicator. The
        /// shape is white when tinted, gray when disabled, and has an 8 by 8 collider.
        /// </summary>
        static T Shape<T>(GameObject shifter) where T : LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShape
        {
            var shape = Child(shifter, typeof(T).Name).AddComponent<T>();
            shape.DisabledPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/Disabled" + typeof(T).Name);
            shape.IndicatorGraphicsPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/" + typeof(T).Name + "Indicator");
            Mesh(Child(shape.IndicatorGraphicsPrefab, "Mesh"));
            shape.TintColor = Color.white;
            shape.DisabledColor = Color.gray;
            shape.ColliderSize = new Vector2(8f, 8f);
            return shape;
        }

        /// <summary>
        /// Returns a new graphics entry on every call, so no two shapes share one instance. The
        /// sprite path carries the level: Graphics(3) would load Sprites/GalaxyMap/Object3, and
        /// every call here passes 0, giving Object0 at scale 1.
        /// </summary>
        static LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShape.GalaxyObjectGraphics Graphics(int level)
        {
            return new LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShape.GalaxyObjectGraphics
            {
                Level = level,
                SizeScale = 1f,
                StaticSprite = Resources.Load<Sprite>("Sprites/GalaxyMap/Object" + level),
            };
        }

        /// <summary>
        /// Creates a pool for one prefab, named after it (the nebula prefab gives
        /// NebulaObjectPool), with the given size limit. Parenting it under the inactive manager
        /// leaves it inactive in the hierarchy until PrefabPools switches the manager on.
        /// </summary>
        static void Pool(GameObject manager, GameObject prefab, int limit)
        {
            var pool = new GameObject(prefab.name + "Pool").AddComponent<LpClient.Utility.Pooling.PrefabPool>();
            pool.InitializeType = true;
            pool.ObjectPrefab = prefab;
            pool.PoolSizeLimit = limit;
            pool.transform.SetParent(manager.transform);
        }

        // The map object prefab: its graphics, labels, slot managers and target highlight.
        static GameObject GalaxyObjectPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/GalaxyObject");
            // Completes the loaded GalaxyObject prefab in memory, so every pooled copy carries
            // these children and components.
            var galaxyObject = prefab.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObject>();
            galaxyObject.Graphics = Child(prefab, "Graphics");
            // The collider sits on the root, while the sprite renderer, colour masks and animator
            // go on the Graphics child.
            galaxyObject.Collider = prefab.AddComponent<BoxCollider2D>();
            galaxyObject.SpriteRenderer = galaxyObject.Graphics.AddComponent<SpriteRenderer>();
            galaxyObject.SpriteColorMasks3 = galaxyObject.Graphics.AddComponent<SpriteColorFX.SpriteColorMasks3>();
            galaxyObject.Animator = galaxyObject.Graphics.AddComponent<Animator>();
            galaxyObject.HighlightGraphics = Child(prefab, "HighlightGraphics");
            galaxyObject.HighlightGraphics.AddComponent<SpriteRenderer>();
            galaxyObject.IndicatorGraphics = Child(prefab, "IndicatorGraphics");
            galaxyObject.IndicatorGraphics.AddComponent<SpriteRenderer>();
            // Indicator graphics change colour and scale with the camera. The info container below
            // scales and fades with the camera and centres its meshes.
            galaxyObject.IndicatorGraphics.AddComponent<LpClient.LerpColorWithCamera>();
            galaxyObject.IndicatorGraphics.AddComponent<LpClient.ScaleWithCamera>();
            galaxyObject.InfoContainer = Child(prefab, "InfoContainer");
            galaxyObject.InfoContainer.AddComponent<LpClient.ScaleWithCamera>();
            galaxyObject.InfoContainer.AddComponent<LpClient.GUI.Generic.AutoScripts.AutoCenterMeshes>();
            galaxyObject.InfoContainer.AddComponent<LpClient.FadeWithCamera>();
            galaxyObject.NameText = Text(galaxyObject.InfoContainer, "NameText");
            galaxyObject.NameTextShadow = Text(galaxyObject.InfoContainer, "NameTextShadow");
            galaxyObject.LevelText = Text(galaxyObject.InfoContainer, "LevelText");
            // A friend's name and highlight take the friend colour.
            galaxyObject.FriendPlayerColor = Color.green;
            // Centring uses only the name and level text renderers; the name shadow is not in the
            // list.
            galaxyObject.InfoContainer.GetComponent<LpClient.GUI.Generic.AutoScripts.AutoCenterMeshes>().renderers = new Renderer[]
            {
                galaxyObject.NameText.GetComponent<MeshRenderer>(), galaxyObject.LevelText.GetComponent<MeshRenderer>()
            };
            galaxyObject.BuildingProperties = prefab.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.Module.BuildingProperties.MapBuildingProperties>();
            galaxyObject.LeaderSign = Child(galaxyObject.InfoContainer, "LeaderSign");
            galaxyObject.RoleBadge = Child(galaxyObject.InfoContainer, "RoleBadge").AddComponent<SpriteRenderer>();
            galaxyObject.UnderContruction = Child(prefab, "UnderConstruction");
            // The alliance slot manager lives on its own child, with its slot prefab, ring prefabs
            // and a Rings child as ring container.
            var alliance = Child(prefab, "AllianceSlots").AddComponent<LpClient.GalaxyMap.Objects.Alliance.AllianceSlotManager>();
            alliance.AllianceSlotPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/AllianceSlot");
            alliance.AllianceRingPrefabs = AllianceRingPrefabs();
            alliance.RingContainer = Child(alliance.gameObject, "Rings").transform;
            galaxyObject.AllianceSlotManager = alliance;
            galaxyObject.EventSlotManager = Child(prefab, "EventSlots").AddComponent<LpClient.GalaxyMap.Objects.Event.EventSlotManager>();
            galaxyObject.EventTimerPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventTimer");
            galaxyObject.EventHealthBarPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventHealthBar");
            // Called only after the event slot manager and both event prefabs are assigned, so the
            // event area code receives a fully set-up object.
            EventObjectPrefabs(galaxyObject);
            var target = Child(prefab, "PlanetTarget").AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget.PlanetTargetAnimationController>();
            // The target controller keeps a reference back to its owning GalaxyObject.
            target.ParentObject = galaxyObject;
            target.StaticGraphics = Child(target.gameObject, "StaticGraphics");
            target.StaticGraphicsSpriteRenderer = target.StaticGraphics.AddComponent<SpriteRenderer>();
            target.AnimatedGraphicsPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/PlanetTargetAnimation");
            galaxyObject.PlanetTargetController = target;
            return prefab;
        }

        /// <summary>
        /// Builds the activity log that BuildSceneContext hands to the installer. The log object is
        /// held inactive while its parts are wired and switched on just before it is returned.
        /// </summary>
        static ActivityLogDisplayer ActivityLog()
        {
            var logObject = new GameObject("ActivityLog");
            logObject.SetActive(false);
            // The log slides inside its container (its button's metrics read the container's name).
            logObject.transform.SetParent(new GameObject("ActivityLogContainer").transform);
            var log = logObject.AddComponent<ActivityLogDisplayer>();
            // The notification count, button, entries list and header are separate root objects,
            // not children of the log.
            log.NotificationCount = new GameObject("NotificationCount").AddComponent<UILabel>();
            log.ActivityLogButton = new GameObject("ActivityLogButton").AddComponent<UIButton>();
            log.Entries = new GameObject("Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            // Every log entry comes from the prefab that ActivityLogEntryPrefab returns.
            log.Entries.EntryPrefab = ActivityLogEntryPrefab();
            var extraObject = new GameObject("ExtraDisplayer");
            // The attack-details object is created inactive and is never switched on here, so the
            // details start hidden.
            extraObject.SetActive(false);
            log.ExtraDisplayer = extraObject.AddComponent<ActivityLogExtraDisplayer>();
            // An attack's details: the attacker's name and level, how long ago, the loot, its replay and
            // close buttons.
            log.ExtraDisplayer.AttackerName = Child(extraObject, "AttackerName").AddComponent<UILabel>();
            log.ExtraDisplayer.AttackerLevel = Child(extraObject, "AttackerLevel").AddComponent<UILabel>();
            log.ExtraDisplayer.Time = Child(extraObject, "Time").AddComponent<UILabel>();
            log.ExtraDisplayer.CreditLoot = Child(extraObject, "CreditLoot").AddComponent<UILabel>();
            log.ExtraDisplayer.AlloyLoot = Child(extraObject, "AlloyLoot").AddComponent<UILabel>();
            log.ExtraDisplayer.PlasticLoot = Child(extraObject, "PlasticLoot").AddComponent<UILabel>();
            log.ExtraDisplayer.ExoLoot = Child(extraObject, "ExoLoot").AddComponent<UILabel>();
            log.ExtraDisplayer.ReplayButton = Child(extraObject, "ReplayButton").AddComponent<UIButton>();
            log.ExtraDisplayer.CloseButton = Child(extraObject, "CloseButton").AddComponent<UIButton>();
            log.Header = new GameObject("Header").AddComponent<UILabel>();
            // The slider toggles the log object itself. Its starting State of false leaves the log
            // in its closed position.
            var toggle = new GameObject("ActivityLogSlider").AddComponent<LpClient.GUI.Generic.ToggleSlidingButton>();
            toggle.SlidingTarget = logObject;
            toggle.IsToggle = true;
            toggle.State = false;
            log.ToggleSlidingButton = toggle;
            logObject.SetActive(true);
            return log;
        }
    }
}
