/*
 * Keeps one on-screen navigation arrow per galaxy-map target, keyed by the target's Guid, and
 * steers each arrow toward its target while the galaxy map state is active. Adds go through a
 * coroutine that waits until a game state exists. Removals are only queued, and they are carried
 * out at the start of the next Update, just before Navigate rotates, tints and checks every arrow.
 * Each add or destroy rebuilds a list sorted by bookmark type. A repeating check walks that list
 * every 0.1 seconds and culls arrows pointing almost the same way as one earlier in the order. The
 * Home bookmark is replaced whenever the own player's galaxy position changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Configurations;
using Common.Enum;
using Common.Logic;
using Common.Logic.MapCache;
using Common.MathUtils;
using CommonData;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameState;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager {
    public class GalaxyBookmarkManager : SingletonMonoBehaviourSimple<GalaxyBookmarkManager>, IGalaxyBookmarkManager {
        public float ColorLerpSpeed;
        public float AngleLerpSpeed;
        /// <summary>
        /// Screen height and width are each divided by this to give the near and far pixel
        /// distances for the colour ratio; with 1.5 on a 1920x1080 screen they are 720 and 1280.
        /// </summary>
        public float NearFarFactor = 1.5f;
        /// <summary>
        /// Colour ratio under which Navigate looks for the target among the loaded objects of its
        /// area; with the numbers above, 0.02 means a distance below 720 + 0.02 * 560 = 731.2
        /// pixels.
        /// </summary>
        public float LerpingPointDistanceRatio = 0.02f;
        public Transform NavigationArrowPrefab;
        /// <summary>
        /// Parent of every spawned arrow; switched off when leaving the galaxy map state and on
        /// when entering it.
        /// </summary>
        public Transform BookmarksContainer;

        /// <summary>
        /// At most one arrow per target id; a second add for a live id is ignored.
        /// </summary>
        private Dictionary<Guid, MapNavigationArrow> _targetIdBookmarks;

        /// <summary>
        /// Lower numbers come first in the sorted list, so during culling they claim their angle
        /// before later types. A type missing from this table makes the sort throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<GalaxyBookmarkType, int> _bookmarkSortingOrder =
            new Dictionary<GalaxyBookmarkType, int>
            {
                { GalaxyBookmarkType.Home, 0 },
                { GalaxyBookmarkType.Overseer, 1 },
                { GalaxyBookmarkType.Rogue, 2 },
                { GalaxyBookmarkType.Raid, 3 },
                { GalaxyBookmarkType.DefenderRaid, 4 },
                { GalaxyBookmarkType.Alliance, 5 },
                { GalaxyBookmarkType.Event, 6 },
                { GalaxyBookmarkType.Enemy, 7 },
                { GalaxyBookmarkType.OwnAllianceRelicRaid, 8 },
                { GalaxyBookmarkType.OtherRelic, 9 },
                { GalaxyBookmarkType.None, 999 }
            };

        /// <summary>
        /// Null until the first add, destroy or clear; rebuilt from scratch each time rather than
        /// updated in place.
        /// </summary>
        private List<MapNavigationArrow> _sortedBookmarks;
        /// <summary>
        /// Arrows waiting to be destroyed; filled by RemoveGalaxyBookmark and drained at the start
        /// of each Update, so a removed arrow still sits in the dictionary until then.
        /// </summary>
        private List<MapNavigationArrow> _outdatedBookmarks;
        /// <summary>
        /// Captured once in Awake, e.g. (960, 540) on a 1920x1080 screen; GetDirection measures
        /// every arrow from this point.
        /// </summary>
        private Vector2 _screenCameraCenter;
        /// <summary>
        /// Scratch list for one culling pass, holding the angles already claimed by arrows whose
        /// graphics are visible.
        /// </summary>
        private List<float> _zAngles;

        private GalaxyMapConfig _gmConfig {
            get { return GalaxyMapConfig.Instance; }
        }

        protected override void Awake() {
            base.Awake();

            _targetIdBookmarks = new Dictionary<Guid, MapNavigationArrow>();
            _outdatedBookmarks = new List<MapNavigationArrow>();
            _screenCameraCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);
            _zAngles = new List<float>();

            // Called by method name, so renaming CheckAndCullArrows stops culling without a
            // compile error; it runs at once and then every 0.1 seconds.
            InvokeRepeating("CheckAndCullArrows", 0.0f, 0.1f);
        }

        private void Start() {
            Events.AddListener<GameStatePostSwitchEvent>(HandleGameStatePreswitch);
            Events.AddListener<PlayerGalaxyPositionChangeEvent>(HandlePlayerGalaxyPositionChangeEvent);
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            // Stops the repeating culling call started in Awake.
            CancelInvoke();
        }

        void HandlePlayerGalaxyPositionChangeEvent(PlayerGalaxyPositionChangeEvent e) {
            // Remove only queues the old arrow. When a game state already exists, the add
            // coroutine runs through without yielding, finds the queued id, flushes the queue and
            // re-adds, so a new Home arrow is built at once with the new cluster and area.
            RemoveGalaxyBookmark(ClientCache.OwnPlayer.Id);
            AddGalaxyBookmark(GalaxyBookmarkType.Home, ClientCache.OwnPlayer.ClusterId,
                (byte)ClientCache.OwnPlayer.AreaId, ClientCache.OwnPlayer.Id);
        }

        void HandleGameStatePreswitch(GameStatePostSwitchEvent e) {
            // Both checks can match one switch; the ToState check runs last, so entering the map
            // always leaves the container on.
            if (e.FromState == GameState.GameState.GalaxyMap) {
                ToggleBookmarkContainer(false);
            }

            if (e.ToState == GameState.GameState.GalaxyMap) {
                ToggleBookmarkContainer(true);
            }
        }

        public void ToggleBookmarkContainer(bool isActive) {
            BookmarksContainer.gameObject.SetState(isActive);
        }

        private void Update() {
            CleanUpOutdatedBookmarks();

            Navigate();
        }

        private void Navigate() {
            // Read once per frame; outside the map state every arrow is switched off each frame
            // and nothing else is done.
            var mapActive = GameStateManager.Instance.CurrentState() == GameState.GameState.GalaxyMap;

            foreach (var targetIdBookmark in _targetIdBookmarks.Values) {
                if (!mapActive) {
                    targetIdBookmark.gameObject.SetActive(false);
                    continue;
                }

                if (!targetIdBookmark.gameObject.activeSelf) {
                    targetIdBookmark.gameObject.SetActive(true);
                }

                // Re-applied every frame so an indicator shows as soon as its target object loads
                // into the area.
                ActivateIndicatorOnGalaxyObject(targetIdBookmark.PositionData.ClusterId,
                    (byte)targetIdBookmark.PositionData.AreaId, targetIdBookmark.TargetId);

                //Arrows with no indications attached to them are inactive by default, with negligible performance cost.
                //NPC Areas for example are known so they would always show up but never
                //rotate or reposition because the target object is not loaded on the client.

                if (!targetIdBookmark.IsActive) {
                    continue;
                }

                // Recomputed every frame from the current screen size, unlike the centre point
                // fixed in Awake.
                var sHeight = Screen.height / NearFarFactor;
                var sWidth = Screen.width / NearFarFactor;

                var direction = GetDirection(targetIdBookmark.PositionData.ClusterId,
                    (byte)targetIdBookmark.PositionData.AreaId, targetIdBookmark.TargetId);
                var distance = direction.magnitude;

                float targetZAngle;

                //Upper right
                if ((direction.x > 0 && direction.y > 0) ||
                    //Lower right
                    (direction.x > 0 && direction.y < 0)) {
                    targetZAngle = Vector2.Angle(Vector2.down, direction) + 180;
                }
                else {
                    targetZAngle = Vector2.Angle(Vector2.up, direction);
                }

                // Keeps the arrow's current y rotation and changes only z; the arrow eases toward
                // the new angle itself.
                targetIdBookmark.LerpToNewAngle(Quaternion.Euler(0, targetIdBookmark.transform.localRotation.eulerAngles.y,
                    targetZAngle));

                //Color
                var colorFactor = distance - sHeight;
                colorFactor = Mathf.Clamp(colorFactor / (sWidth - sHeight), 0f, 1f);
                targetIdBookmark.LerpToNewColorRatio(colorFactor);

                if (colorFactor < LerpingPointDistanceRatio) {
                    var objectsInArea = MapManager.Instance.ObjectRepository.GetArea(
                        targetIdBookmark.PositionData.ClusterId, targetIdBookmark.PositionData.AreaId);

                    // Nothing is reported while the area is missing or still holds Loading
                    // placeholders; once it is loaded, a present target reports its world position
                    // and an absent one reports that it moved.
                    if (objectsInArea != null && IsAreaLoaded(objectsInArea)) {
                        var position = GetTargetPosition(objectsInArea, targetIdBookmark.TargetId);
                        if (position.HasValue) {
                            targetIdBookmark.OnTargetSpotted(targetIdBookmark.TargetId, position.Value);
                        }
                        else {
                            targetIdBookmark.OnTargetMoved(targetIdBookmark.TargetId);
                        }
                    }
                }
            }
        }

        private bool IsAreaLoaded(Dictionary<byte, GalaxyObject> objectsInArea) {
            // An area holding any object of type Loading counts as not yet loaded, so targets there
            // are neither reported spotted nor moved.
            var isPlaceholderData = objectsInArea.Values.Any(galaxyObject => galaxyObject.Data.Type == (byte)GalaxyObjectType.Loading);
            return !isPlaceholderData;
        }

        private void CheckAndCullArrows() {
            // Cleared at the start of every pass, so angles claimed in one pass don't carry into
            // the next.
            _zAngles.Clear();

            if (_sortedBookmarks != null) {
                // Walked in bookmark-type order, so a Home arrow meets an empty list and is never
                // culled, while a later arrow within 4 degrees of it is.
                foreach (var uiGalaxyNavigationArrow in _sortedBookmarks) {
                    CheckZangleAndCull(uiGalaxyNavigationArrow);
                }
            }
        }

        private void CheckZangleAndCull(MapNavigationArrow uiGalaxyNavigationArrow) {
            var currentAngle = uiGalaxyNavigationArrow.transform.localRotation.eulerAngles.z;

            foreach (var zAngle in _zAngles) {
                // DeltaAngle handles the wrap at 360: 359 and 2 differ by 3 and cull, while 358
                // and 2 differ by 4 and don't.
                if (Mathf.Abs(Mathf.DeltaAngle(currentAngle, zAngle)) < 4) {
                    // A culled arrow whose graphics are still visible also claims its own angle,
                    // so near angles chain: arrows at 0, 3 and 6 degrees leave only the first
                    // unculled, since 6 is within 4 of the claimed 3.
                    if (uiGalaxyNavigationArrow.GraphicsContainer.gameObject.activeSelf) {
                        //Don't add to the list if it's already culled
                        _zAngles.Add(currentAngle);
                    }

                    uiGalaxyNavigationArrow.IsCulled = true;
                    return;
                }
            }

            // Arrows whose graphics container is off, such as ones added with showNavigationHelper
            // false, never block other arrows.
            if (uiGalaxyNavigationArrow.GraphicsContainer.gameObject.activeSelf) {
                _zAngles.Add(currentAngle);
            }

            uiGalaxyNavigationArrow.IsCulled = false;
        }

        private Vector2? GetTargetPosition(Dictionary<byte, GalaxyObject> objectsInArea, Guid targetId) {
            // Returns the first object whose data carries the target id; the world position loses
            // its z when cast to Vector2.
            foreach (var galaxyObject in objectsInArea.Values.Where(galaxyObject =>
                galaxyObject.Data.TargetId == targetId)) {
                return galaxyObject.transform.position;
            }

            return null;
        }

        private void CleanUpOutdatedBookmarks() {
            // DestroyGalaxyBookmark changes only the dictionary and sorted list, not this queue,
            // so the loop reaches every queued arrow before the queue is emptied.
            foreach (var gmMapNavigationArrow in _outdatedBookmarks) {
                DestroyGalaxyBookmark(gmMapNavigationArrow);
            }

            _outdatedBookmarks.Clear();
        }

        public MapNavigationArrow GetGalaxyBookmark(Guid targetId) {
            // Returns null for an unknown id; callers must check.
            return _targetIdBookmarks.ContainsKey(targetId) ? _targetIdBookmarks[targetId] : null;
        }

        public void ClearBookmarks() {
            foreach (var targetIdBookmark in _targetIdBookmarks.Values) {
                // Entries are recycled directly, without clearing indicators on map objects.
                PrefabPoolManager.Instance.Recycle(targetIdBookmark.gameObject);
            }

            _targetIdBookmarks.Clear();
            // Cleared too, so arrows already recycled above are not destroyed a second time on the
            // next Update.
            _outdatedBookmarks.Clear();

            UpdateSortedBookmarks();
        }

        public void AddGalaxyBookmark(GalaxyBookmarkType galaxyBookmarkType, Guid clusterId, byte areaIndex,
            Guid targetId, bool showNavigationHelper = true, Action<Guid, Vector2> onTargetSpotted = null,
            Action<Guid> onTargetMoved = null, bool startRepeatableNotification = false) {
            // Raid bookmarks ask for a repeating notification: every arrow's indicator is forced on
            // and re-applied each frame in Navigate, so the flag needs nothing further here.
            StartCoroutine(AddGalaxyBookmarkDelayed(galaxyBookmarkType, clusterId, areaIndex, targetId,
                showNavigationHelper, onTargetSpotted,
                onTargetMoved));
        }

        /// <summary>
        /// Requests are held until a game state manager exists with a state other than None,
        /// yielding one frame per check.
        /// </summary>
        System.Collections.IEnumerator AddGalaxyBookmarkDelayed(GalaxyBookmarkType galaxyBookmarkType, Guid clusterId,
            byte areaIndex, Guid targetId, bool showNavigationHelper, Action<Guid, Vector2> onTargetSpotted,
            Action<Guid> onTargetMoved) {

            //Await initialization to avoid null ref issue during application start
            while (GameStateManager.Instance == null ||
                   GameStateManager.Instance.CurrentState() == GameState.GameState.None) {
                yield return null;
            }

            // A live id keeps its existing arrow with its original type and callbacks; only an id
            // queued for removal is flushed and added again with the new arguments.
            if (!_targetIdBookmarks.ContainsKey(targetId)) {
                var mapNavigationArrow = SpawnNewNavigationArrow(galaxyBookmarkType, clusterId, areaIndex, targetId);

                mapNavigationArrow.ToggleActive(true);
                mapNavigationArrow.ToggleGraphicsContainer(showNavigationHelper);
                // Every arrow made here is forced on, so ActivateIndicatorOnGalaxyObject lights
                // its target's indicator each frame.
                mapNavigationArrow.ForceShowIndicator = true;
                mapNavigationArrow.OnTargetSpottedHandler = onTargetSpotted;
                mapNavigationArrow.OnTargetMovedHandler = onTargetMoved;

                _targetIdBookmarks.Add(targetId, mapNavigationArrow);
                UpdateSortedBookmarks();
            }
            else {
                var targetIdBookmark = _targetIdBookmarks[targetId];

                if (_outdatedBookmarks.Contains(targetIdBookmark)) {
                    // Flushes the whole queue, not only this arrow, then starts a new coroutine;
                    // the id is gone from the dictionary by then, so that call spawns a fresh
                    // arrow.
                    CleanUpOutdatedBookmarks();
                    AddGalaxyBookmark(galaxyBookmarkType, clusterId, areaIndex, targetId, showNavigationHelper,
                        onTargetSpotted,
                        onTargetMoved);
                }
            }
        }

        private void DestroyGalaxyBookmark(MapNavigationArrow mapNavigationArrow) {
            // Must run before the dictionary removal: DeActivateIndicatorOnGalaxyObject reads this
            // arrow's type through the dictionary and would otherwise throw KeyNotFoundException.
            DeActivateIndicatorOnGalaxyObject(mapNavigationArrow.PositionData.ClusterId,
                mapNavigationArrow.PositionData.AreaId, mapNavigationArrow.TargetId);

            _targetIdBookmarks.Remove(mapNavigationArrow.TargetId);

            UpdateSortedBookmarks();

            // Returned to the pool last, after its position data and target id have been read
            // above.
            mapNavigationArrow.Recycle();
        }

        /// <summary>
        /// Unknown ids and repeated removals do nothing; the arrow stays live until the next Update
        /// destroys it.
        /// </summary>
        public void RemoveGalaxyBookmark(Guid targetId) {
            if (_targetIdBookmarks.ContainsKey(targetId)) {
                var targetIdBookmark = _targetIdBookmarks[targetId];

                if (!_outdatedBookmarks.Contains(targetIdBookmark)) {
                    _outdatedBookmarks.Add(targetIdBookmark);
                }
            }
        }

        private void UpdateSortedBookmarks() {
            _sortedBookmarks = _targetIdBookmarks.Values.ToList();
            // Orders by the table's priority, ascending; List.Sort is not stable, so arrows of the
            // same type have no fixed order between rebuilds.
            _sortedBookmarks.Sort((item1, item2) => {
                var item1Priority = _bookmarkSortingOrder[item1.BookmarkType];
                var item2Priority = _bookmarkSortingOrder[item2.BookmarkType];

                if (item1Priority > item2Priority) return 1;
                if (item1Priority == item2Priority) return 0;

                return -1;
            });
        }

        private void ActivateIndicatorOnGalaxyObject(Guid clusterId, byte areaIndex, Guid targetId) {
            //Avoid carried over bookmark issues when forcibly switching to map scene on app start
            if (!MapManager.IsInitialized) return;

            var objectsInArea = MapManager.Instance.ObjectRepository.GetArea(clusterId, areaIndex);
            if (objectsInArea == null) return;

            GalaxyObject target = null;

            // Linear scan; the first object with the target id wins.
            foreach (var galaxyObject in objectsInArea) {
                if (galaxyObject.Value.Data.TargetId == targetId) {
                    target = galaxyObject.Value;
                    break;
                }
            }


            if (target != null) {
                var navigationArrow = GetGalaxyBookmark(targetId);
                // Arrows created in AddGalaxyBookmarkDelayed always have ForceShowIndicator set,
                // so this is where their tint reaches the map object.
                if (navigationArrow != null && navigationArrow.ForceShowIndicator) {
                    target.ActivateIndicatorGraphic(navigationArrow.BookmarkTint);

                    // Raid types also tint the alliance sun object referenced by the target's
                    // data, so the sun lights along with the raided object.
                    if (_targetIdBookmarks[targetId].BookmarkType == GalaxyBookmarkType.Raid ||
                        _targetIdBookmarks[targetId].BookmarkType == GalaxyBookmarkType.DefenderRaid) {
                        target.Data.GetAllianceSunObject.ActivateIndicatorGraphic(navigationArrow.BookmarkTint);
                    }
                }
            }
        }

        private void DeActivateIndicatorOnGalaxyObject(Guid clusterId, int areaIndex, Guid targetId) {
            if (!MapManager.IsInitialized) return;

            var objectsInArea = MapManager.Instance.ObjectRepository.GetArea(clusterId, areaIndex);

            if (objectsInArea == null) return;

            // Same match rule as the activation search: the first object with the target id.
            var target = objectsInArea.Values
                .FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == targetId);

            if (target != null) {
                target.DeActivateIndicatorGraphic();

                // Non-raid types only switch off the target's own indicator.
                if (_targetIdBookmarks[targetId].BookmarkType != GalaxyBookmarkType.Raid &&
                    _targetIdBookmarks[targetId].BookmarkType != GalaxyBookmarkType.DefenderRaid) {
                    return;
                }

                var safeForDeactivation = true;

                //Is there any other raid bookmark pointing to the alliance sun in the system? 
                //When this happens, we don't remove the graphic as it will be removed by the other raid indicator being removed
                foreach (var mapNavigationArrow in _targetIdBookmarks.Values) {
                    if (mapNavigationArrow.TargetId == targetId) continue;

                    if (mapNavigationArrow.BookmarkType != GalaxyBookmarkType.Raid &&
                        mapNavigationArrow.BookmarkType != GalaxyBookmarkType.DefenderRaid) {
                        continue;
                    }

                    if (mapNavigationArrow.PositionData.ClusterId == clusterId &&
                        mapNavigationArrow.PositionData.AreaId == areaIndex) {
                        safeForDeactivation = false;
                        break;
                    }
                }

                // Example: with raid arrows A and B in one area, removing A leaves the sun lit
                // because B is found, and removing B later finds no other, so the sun goes off.
                // Destroy removes each arrow from the dictionary after this check, so flushing
                // both in one Update also ends with the sun off.
                if (safeForDeactivation) {
                    target.Data.GetAllianceSunObject.DeActivateIndicatorGraphic();
                }
            }
        }

        private MapNavigationArrow SpawnNewNavigationArrow(GalaxyBookmarkType galaxyBookmarkType, Guid clusterId,
            byte areaIndex, Guid targetId) {

            var galaxyNavigatorArrow = PrefabPoolManager.Instance.SpawnType<MapNavigationArrow>();
            // Passing false keeps the pooled arrow's local layout relative to the container rather
            // than its previous world position.
            galaxyNavigatorArrow.transform.SetParent(BookmarksContainer, false);

            // The arrow keeps a reference to this manager and to its cluster and area, which
            // Navigate and the removal path read back.
            galaxyNavigatorArrow.Initialize(this, galaxyBookmarkType, targetId,
                new GalaxyPositionData { ClusterId = clusterId, AreaId =  areaIndex });

            return galaxyNavigatorArrow;
        }

        public Vector2 GetDirection(Guid endCluster, byte endArea, Guid targetId) {
            // Result is the offset in screen pixels from the centre point set in Awake to the
            // target, taken from the loaded object when one matches.
            var objectsInArea = MapManager.Instance.ObjectRepository.GetArea(endCluster, endArea);

            if (objectsInArea != null) {
                foreach (var galaxyObject in objectsInArea) {
                    if (galaxyObject.Value.Data.TargetId == targetId) {
                        Vector3 worldPos = galaxyObject.Value.transform.position;

                        if (Camera.main != null) {
                            worldPos = Camera.main.WorldToScreenPoint(worldPos);
                        }

                        return (Vector2)worldPos - _screenCameraCenter;
                    }
                }
            }
            
            // Fallback when the target object isn't loaded: aim at the centre of the area's cell
            // in universal coordinates. An area at (2, 3) with an area size of 10 slots and a grid
            // size of 1 unit gives world point (25, 35).
            var mapCacheRepository = MapManager.Instance.CacheRepository;
            
            Point2 currentPos = ClusterLogic.GetUniversalCoordinateForArea(mapCacheRepository, endCluster, endArea);
            
            Vector2 destination = new Vector2((currentPos.x + 0.5f) * _gmConfig.AreaSize_SlotUnit * _gmConfig.GalaxyMapConstant.GridSize_UnityUnit, (currentPos.y + 0.5f) * _gmConfig.AreaSize_SlotUnit * _gmConfig.GalaxyMapConstant.GridSize_UnityUnit);
            
            if (Camera.main != null) {
                destination = Camera.main.WorldToScreenPoint(destination);
            }

            return destination - _screenCameraCenter;
        }

        public MapNavigationArrow[] GetBooksMarksOfType(GalaxyBookmarkType bookmarkType) {
            // Snapshot array filtered by type, empty when none match; arrows queued for removal
            // are still included.
            return _targetIdBookmarks.Values.Where(v => v.BookmarkType == bookmarkType).ToArray();
        }
    }
}
