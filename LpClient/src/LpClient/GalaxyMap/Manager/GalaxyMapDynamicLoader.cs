/*
 * Streams galaxy map content around the point the camera looks at and fades two sets of label
 * materials by zoom. Every UpdateFrequency seconds, Update runs one pass in a fixed order: fade,
 * raycast for the camera centre, fetch areas not yet requested, generate objects and nebulae,
 * force a fetch after large movement or zoom, then clean up. Every radius grows with zoom, and
 * _cameraCenter, set by UpdateCamera, feeds every cluster and area lookup. Time spent at each
 * integer zoom and the farthest scroll from the player's own object are gathered and logged when
 * the component is disabled.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.UI;
using LpClient.Metrics;
using LpClient.Utility.Generic;
using Common.Configurations;
using Common.Constants;
using UnityEngine;
using Common.Logic;
using Common.Logic.MapCache;
using Common.MathUtils;
using LpClient.GameEvents;
using LpClient.GalaxyMap.SearchSystem;

namespace LpClient.GalaxyMap.Manager
{
	public class GalaxyMapDynamicLoader : SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>
	{
		public float MinimumFetchFrequency;
		public float UpdateFrequency;

		public float ZoomResolutionSpectrumWidth;
		public float ZoomResolutionStartingPoint;
		public float BigObjZoomResolutionStartingPoint;
		public float ZoomResolutionForSmallObjectsStoppingPoint;

		public int GalaxyFetchBaseRadius;
		public int GalaxyGenerateBaseRadius;
		public int GalaxyCleanUpBaseRadius;
		public int InitialInboundAreaRadius;

		public Material InfoContainerFontMaterial;
		public Material InfoContainerBackgroundMaterial;
		public Material BigInfoContainerFontMaterial;
		public Material BigInfoContainerBackgroundMaterial;

		bool _isDynamicLoaderEnabled;
		Camera _camera;

	    [Header("Tracking")] public int CurrentGenerationLimitModifier;
		private Vector2 _cameraCenter;
		private Vector2 _previousCameraCenter;
		/// <summary>
		/// Camera movement summed since the last forced fetch, reset to zero when that fetch fires.
		/// </summary>
		private Vector2 _accumulatedDistanceSinceLastUpdate;
		private float _elapsedTimeSinceLastUpdate;
		/// <summary>
		/// Orthographic size at the last forced fetch, the baseline for the zoom-change trigger in
		/// Update.
		/// </summary>
		private float _cameraZoomSinceLastUpdate;
		private int _minZoomLevel;
		private int _maxZoomLevel;
		private float _maxScrollDistance;
		/// <summary>
		/// How long a home alliance area still counts as requested before it is asked for again;
		/// read once from configuration when the instance is created.
		/// </summary>
		private readonly TimeSpan _homeAllianceExpiration =
			TimeSpan.FromSeconds(Conf.Instance.NetworkConstant.HomeAllianceAreaCacheExpiration);

		/// <summary>
		/// Inspector values copied in Awake, so the Toggle methods can restore the public fields
		/// after overriding them.
		/// </summary>
		private float _zoomResolutionStartingPoint;
		private float _bigObjZoomResolutionStartingPoint;
		private float _zoomResolutionForSmallObjectsStoppingPoint;

		/// <summary>
		/// Seconds summed per truncated orthographic size, e.g. sizes 30.2 and 30.9 both add to key
		/// 30.
		/// </summary>
		private Dictionary<int, float> _timeSpentInEachZoomLevel;

		private float _accumulatedTimeSinceLastFetch;
		public bool IsDynamicLoaderEnabled
		{
			get { return _isDynamicLoaderEnabled; }

			set { _isDynamicLoaderEnabled = value; }
		}

	    private GalaxyMapConfig GalaxyMapConfig
	    {
	        get { return GalaxyMapConfig.Instance; }
	    }

        protected override void Awake()
		{
			base.Awake();

			_camera = Camera.main;
			_cameraCenter = Vector2.zero;
			_previousCameraCenter = Vector2.zero;
			_accumulatedDistanceSinceLastUpdate = Vector2.zero;
			_elapsedTimeSinceLastUpdate = 0.0f;
			_cameraZoomSinceLastUpdate = _camera.orthographicSize;
			_maxScrollDistance = 0.0f;
			_timeSpentInEachZoomLevel = new Dictionary<int, float>();

			_zoomResolutionStartingPoint = ZoomResolutionStartingPoint;
			_bigObjZoomResolutionStartingPoint = BigObjZoomResolutionStartingPoint;

			_minZoomLevel = Conf.Instance.ZoomConstant.MinMapZoom;

			InitZoomResolutionForSmallObjectsStoppingPoint();
			InitMaxZoomLevel();
		}

		public void InitMaxZoomLevel(int? zoom = null)
		{
			_maxZoomLevel = zoom.HasValue ? zoom.Value : Conf.Instance.ZoomConstant.MaxMapZoom;
		}

		public void InitZoomResolutionForSmallObjectsStoppingPoint(float? zoom = null)
		{
			_zoomResolutionForSmallObjectsStoppingPoint = zoom.HasValue ? zoom.Value : ZoomResolutionForSmallObjectsStoppingPoint;
		}

		void OnEnable()
		{
			MetricsWrapper.LogMetrics("galaxyMap:entered");
			TimeSpentMetric.SetAccessDate("galaxyMap:timeSpent");
		}

		void OnDisable()
		{
			MetricsWrapper.LogMetrics("galaxyMap:scrollMaxDistance", _maxScrollDistance);
			TimeSpentMetric.LogGeneralTimeSpent("galaxyMap:timeSpent");

		    // Picks the zoom with the largest total; on a tie the first entry seen is kept, and
		    // with no entries 0 is logged.
		    float maxTimeSpent = 0.0f;
		    int favoriteZoom = 0;
            foreach (KeyValuePair<int, float> timeSpentAtZoomPair in _timeSpentInEachZoomLevel)
            {
                if (timeSpentAtZoomPair.Value > maxTimeSpent)
                {
                    maxTimeSpent = timeSpentAtZoomPair.Value;
                    favoriteZoom = timeSpentAtZoomPair.Key;
                }
            }

            MetricsWrapper.LogMetrics("galaxyMap:favoriteZoom", favoriteZoom);
		}

	    private float FrameRate
	    {
	        // Frames per second from the last frame alone, e.g. deltaTime 0.02 gives 50.
	        get { return 1/Time.deltaTime; }
	    }


        void Update () 
		{
			_elapsedTimeSinceLastUpdate += Time.deltaTime;
			_accumulatedTimeSinceLastFetch += Time.deltaTime;
			HandleTimeSpentInGalaxyMapMetrics();

			if (_elapsedTimeSinceLastUpdate > UpdateFrequency) 
			{
				// Fading runs even with the loader disabled; the return below also skips the timer
				// reset, so once the interval has passed this runs every frame.
				ResolveDetailsOnZoom(ZoomResolutionStartingPoint, BigObjZoomResolutionStartingPoint);

				if (!IsDynamicLoaderEnabled)
				{
					return;
				}

				UpdateCamera();

				// Extra rings added to every radius, one per 20 units of orthographic size above
				// the minimum zoom, e.g. size 75 with minimum 15 gives (75 - 15) / 20 = 3.
				var numClustersToAdd = ((int)_camera.orthographicSize - _minZoomLevel) / 20;

				// Time-gated fetch; FetchGalaxyObjects resets _accumulatedTimeSinceLastFetch
				// whether or not anything is requested.
				if (_accumulatedTimeSinceLastFetch > MinimumFetchFrequency)
				{
					FetchGalaxyObjects(GalaxyFetchBaseRadius + numClustersToAdd);
				}

				GenerateGalaxyObjects(GalaxyGenerateBaseRadius + numClustersToAdd);
				GenerateBackgroundObjects();

				_accumulatedDistanceSinceLastUpdate += (_cameraCenter - _previousCameraCenter);

				// Forces a fetch outside the time gate after the camera has moved more than 20
				// grid cells or the zoom has changed by more than 10 units since the last forced
				// fetch.
				if (_accumulatedDistanceSinceLastUpdate.magnitude >
				    GalaxyMapConfig.GalaxyMapConstant.GridSize_UnityUnit*20.0f ||
				    Mathf.Abs(_camera.orthographicSize - _cameraZoomSinceLastUpdate) > 10.0f)
				{
					FetchGalaxyObjects(GalaxyFetchBaseRadius + numClustersToAdd);
					_accumulatedDistanceSinceLastUpdate.Set(0.0f, 0.0f);
					_cameraZoomSinceLastUpdate = _camera.orthographicSize;
					HandleMapScrollMetrics();
				}

				CleanUpGalaxyObjects(GalaxyCleanUpBaseRadius + numClustersToAdd);
				CleanUpBackgroundObjects();

				// Must come after the movement sum above, so each pass adds only its own movement.
				_previousCameraCenter = _cameraCenter;
				_elapsedTimeSinceLastUpdate = 0.0f;
			}
		}

		void HandleTimeSpentInGalaxyMapMetrics()
		{
			if (_timeSpentInEachZoomLevel.ContainsKey((int)_camera.orthographicSize))
			{
				_timeSpentInEachZoomLevel[(int) _camera.orthographicSize] += Time.deltaTime;
			}
			else
			{
				_timeSpentInEachZoomLevel.Add((int) _camera.orthographicSize, Time.deltaTime);
			}
		}

		void HandleMapScrollMetrics()
		{
			GalaxyMap.Objects.GalaxyObject.GalaxyObject ownGalaxyObject = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnPlayerGalaxyObject;
			if (ownGalaxyObject != null)
			{
				Vector3 ownGalaxyObjectPos = ownGalaxyObject.gameObject.transform.position;
				// Distance in the XY plane from the camera centre to the player's own object,
				// sampled only when a forced fetch fires.
				float magnitude = (_cameraCenter - (Vector2)ownGalaxyObjectPos).magnitude;
				if (magnitude > _maxScrollDistance)
				{
					_maxScrollDistance = magnitude;
				}
			}
		}

		void UpdateCamera()
		{
			RaycastHit raycast;
			Ray cameraRay = new Ray(_camera.transform.position, _camera.transform.forward);
			// Casts along the camera's forward axis against the single CameraWrapper layer; on a
			// miss _cameraCenter keeps its last value.
			if (Physics.Raycast(cameraRay, out raycast, Mathf.Infinity, 1 << SingletonMonoBehaviourSimple<CameraWrapper>.Instance.RayCastingLayer))
			{
				_cameraCenter.Set(raycast.point.x, raycast.point.y);
			}
		}

		void ResolveDetailsOnZoom(float zoomThreshold, float bigZoomThreshold)
		{
			// Maps orthographic size into 0..1 over ZoomResolutionSpectrumWidth units past the
			// threshold, e.g. threshold 40, width 20 and size 50 give 0.5. Small labels go from
			// white to clear as the view zooms out; big labels go from clear to white.
			var zoomLerp = Mathf.Clamp(_camera.orthographicSize - zoomThreshold, 0, ZoomResolutionSpectrumWidth) / ZoomResolutionSpectrumWidth;
			var bigZoomLerp = Mathf.Clamp(_camera.orthographicSize - bigZoomThreshold, 0, ZoomResolutionSpectrumWidth) / ZoomResolutionSpectrumWidth;
			var color = Color.Lerp(Color.white, Color.clear, zoomLerp);
			var bigColor = Color.Lerp(Color.clear, Color.white, bigZoomLerp);

			BigInfoContainerFontMaterial.SetColor("_Color", bigColor);
			BigInfoContainerBackgroundMaterial.SetColor("_Color", bigColor);

			InfoContainerFontMaterial.SetColor("_Color", color);
			InfoContainerBackgroundMaterial.SetColor("_Color", color);
		}

		public void ToggleInfoContainerFade(bool isActive)
		{
			// When inactive, the threshold drops to 8, so small labels start fading from size 8;
			// when active, the value from Awake is restored.
			ZoomResolutionStartingPoint = isActive ? _zoomResolutionStartingPoint : 8f;
		}

		public void ToggleBigInfoContainerFade(bool isActive)
		{
			// A threshold of 1000 keeps bigZoomLerp at 0, so big labels stay clear below size
			// 1000.
			BigObjZoomResolutionStartingPoint = isActive ? _bigObjZoomResolutionStartingPoint : 1000f;
		}

		void FetchGalaxyObjects(int radius)
		{
			_accumulatedTimeSinceLastFetch = 0.0f;
			var inboundAreas = GetNeedToRequestCurrentInboundAreas_Indices(radius);
			if (inboundAreas.Count > 0)
			{
				// Asks asynchronously, with no callback, only for areas that still need a request.
				Events.Fire(new MapFetchAreasEvent
				{
					IsAsynchronous = true,
					AreasToRequest = inboundAreas,
					CallBack = null
				});
			}
		}

		void GenerateGalaxyObjects(int radius)
		{
			const int maxIterationCount = 2;
			// Generation budget scales with frame time: at 20 fps, 80/20 = 4 gives 8 loops; at 60
			// fps, 80/60 truncates to 1, giving 2; above 80 fps it is 0 and the Max keeps 2.
			var maxAsyncObjects = (int)(80f / FrameRate);
			var activeLoopCount = Mathf.Max(maxIterationCount, maxIterationCount * maxAsyncObjects);

			var inboundAreas = GetCurrentInboundAreas_Indices(radius);

			foreach (var inboundArea in inboundAreas)
			{
				MapManager.Instance.AreaHandler.InstantiateAreas(
					inboundArea.Key,
					inboundArea.Value,
					isProgressive: true, 
					generationLimitModifier: activeLoopCount);
			}
		}

		void CleanUpGalaxyObjects(int radius)
		{
			MapManager.Instance.AreaHandler.CleanUpGalaxyObjects(radius, _maxZoomLevel);
		}

		void GenerateBackgroundObjects()
		{
			// Nebulae come only from the caches of the cluster under the camera centre.
			Point2 universalClusterCoordinate = GetCurrentClusterCoordinate();
			NebulaManager.Instance.InstantiateNebulaObjects(
				MapManager.Instance.CacheRepository
					.GetClusterCachesAt(universalClusterCoordinate.x,universalClusterCoordinate.y));
		}

		void CleanUpBackgroundObjects()
	    {
	        NebulaManager.Instance.RecycleNebulaObjects();
	    }

		/// <summary>
		/// Utility Methods
		/// </summary>
	    public Vector2 GetCameraCenter()
	    {
	        return _cameraCenter;
	    }

	    public ClusterCache GetCurrentClusterCache()
	    {
            Point2 universalClusterCoordinate = GetCurrentClusterCoordinate();

            return MapManager.Instance.CacheRepository
                .GetClusterCacheAt(universalClusterCoordinate.x, universalClusterCoordinate.y);
	    }

		public Point2 GetCurrentClusterCoordinate()
		{
			// The cast truncates toward zero, so negative coordinates are moved down by one, e.g.
			// cluster size 100 and x = -50 give (int)-0.5 = 0, then -1.
			var x = (int)(_cameraCenter.x / GalaxyMapConfig.ClusterSize_UnityUnit);
			if (_cameraCenter.x < 0.0f)
			{
				--x;
			}
			var y = (int)(_cameraCenter.y / GalaxyMapConfig.ClusterSize_UnityUnit);
			if (_cameraCenter.y < 0.0f)
			{
				--y;
			}
		    return new Point2(x, y);
		}

		public Point2 GetCurrentArea_UniversalCoordinate()
		{
			// Same flooring as GetCurrentClusterCoordinate, at area size.
			var x = (int)(_cameraCenter.x / GalaxyMapConfig.AreaSize_UnityUnit);
			if (_cameraCenter.x < 0.0f)
			{
				--x;
			}
			var y = (int)(_cameraCenter.y / GalaxyMapConfig.AreaSize_UnityUnit);
			if (_cameraCenter.y < 0.0f)
			{
				--y;
			}
		    return new Point2(x, y);
		}

		public Point2[] GetCurrentInboundAreas_UniversalCoordinate(int radius)
		{
			return ClusterLogic.GetUniversalCoordinateForInboundAreas(
				GetCurrentArea_UniversalCoordinate(),
				radius);
		}

		/// <summary>
		/// Maps each cluster id in range to the area indices inside the radius.
		/// </summary>
		public Dictionary<Guid, byte[]> GetCurrentInboundAreas_Indices(int radius)
		{
			IMapCacheRepository repository = MapManager.Instance.CacheRepository;
			return ClusterLogic.GetIdsForInboundAreas(
				repository,
				GetCurrentInboundAreas_UniversalCoordinate(radius));
		}

		public Dictionary<Guid, byte[]> GetNeedToRequestInboundAreas_Indices(Guid clusterId, byte areaIndex, int radius)
		{
			IMapCacheRepository repository = MapManager.Instance.CacheRepository;
			var inboundAreas = ClusterLogic.GetIdsForInboundAreas(repository, clusterId, areaIndex, radius);

			return GetNeedToRequestAreas_Indices(inboundAreas);
		}

		public Dictionary<Guid, byte[]> GetNeedToRequestCurrentInboundAreas_Indices(int radius)
		{
			var inboundAreas = GetCurrentInboundAreas_Indices(radius);

			return GetNeedToRequestAreas_Indices(inboundAreas);
		}

		/// <summary>
		/// For each cluster, every area index from 0 to NumberOfAreasInCluster - 1 is tested, not
		/// only the indices in the input arrays. Clusters left with nothing to request are omitted,
		/// so an empty result means nothing needs fetching.
		/// </summary>
		public Dictionary<Guid, byte[]> GetNeedToRequestAreas_Indices(Dictionary<Guid, byte[]> inboundAreas)
		{
			var newInboundAreas = new Dictionary<Guid, byte[]>();

			foreach (var inboundArea in inboundAreas)
			{
				var needRequestAreas = new List<byte>();

				var currentArea = MapManager.Instance.CacheRepository.GetClusterCacheById(inboundArea.Key);

				for (int i = 0; i < GalaxyMapConfig.NumberOfAreasInCluster; ++i)
				{
					var areaType = currentArea.GetAreaType((byte)i);
					if (IsAreaNotNeeded(areaType))
					{
						continue;
					}

					var isAreaRequested = IsAreaRequested(currentArea, i);
					if (!isAreaRequested)
					{
						needRequestAreas.Add((byte)i);
					}
				}

				if (needRequestAreas.Count > 0)
				{
					newInboundAreas.Add(inboundArea.Key, needRequestAreas.ToArray());
				}
			}
			
			return newInboundAreas;
		}

		private bool IsAreaRequested(ClusterCache parentClusterCache, int area)
		{
			// The home alliance area counts as requested only while its last request is younger
			// than _homeAllianceExpiration, so it is fetched again periodically; other areas use
			// the cached flag.
			if (IsHomeAllianceArea(parentClusterCache.ClusterId, area))
			{
				var areaCacheState = parentClusterCache.GetAreaCacheState((byte)area);
				return DateTime.UtcNow - areaCacheState.RequestDate < _homeAllianceExpiration;
			}

			return parentClusterCache.GetAreaRequestedState((byte)area);
		}

		private bool IsHomeAllianceArea(Guid clusterId, int area)
		{
			return ClientCache.IsInAlliance &&
			       ClientCache.OwnPlayer.ClusterId == clusterId &&
			       ClientCache.OwnPlayer.AreaId == area;
		}

		private bool IsAreaNotNeeded(AreaType areaType)
		{
			// Darkness areas are never requested; player areas are skipped once zoomed out past
			// the small-object stopping point.
			switch (areaType)
			{
				case AreaType.Player:
					return _camera.orthographicSize > _zoomResolutionForSmallObjectsStoppingPoint;
				case AreaType.Darkness:
					return true;
				default:
					return false;
			}
		}
	}
}
