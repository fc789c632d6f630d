/*
 * Abstract expanding-ring search over galaxy map areas that bookmarks the targets it finds. Search
 * starts two coroutines: SearchAsync loops ring by ring and asks for areas through GetAreasAsync,
 * which only sets _callGetAreas and stores a callback. GetAreasCoroutine polls that flag each
 * frame, filters the areas within the current radius, fetches any not yet requested through a
 * MapFetchAreasEvent, then hands the cached area data back. Subclasses decide what counts as a
 * target in ProcessAreas and record it with AddResult, which also creates a bookmark. Params must
 * be set before Search, since both coroutines read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Configurations;
using Common.Constants;
using Common.Enum;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem
{
	public abstract class MapSearch : MonoBehaviour
	{
		/// <summary>
		/// Inputs for one search: origin cluster and area, which area types qualify, the stop
		/// limits, and the callbacks forwarded to each bookmark.
		/// </summary>
		public class SearchParams
		{
			public Guid OriginClusterId { get; set; }
			public int OriginAreaId { get; set; }
			public bool IncludeOriginArea { get; set; }
			public bool IncludeSearchedAreas { get; set; }
			public AreaType[] TargetAreas { get; set; }
			public int MaxResults { get; set; }
			public int MaxSearchRadius { get; set; }
			public Action<Guid, Vector2> OnTargetSpotted { get; set; }
			public Action<Guid> OnTargetMoved { get; set; }
		}

		private int _currentSearchRadius;
		/// <summary>
		/// Areas already visited, keyed by cluster; later rings skip them unless
		/// IncludeSearchedAreas is set.
		/// </summary>
		private Dictionary<Guid, HashSet<byte>> _searchedDomain;
		private Dictionary<Guid, HashSet<byte>> _excludedDomain;

		protected List<MapTarget> FoundTargetsList;
		/// <summary>
		/// Found target ids by cluster and then area; FoundTargetsList holds the same targets in
		/// the order they were added.
		/// </summary>
		protected Dictionary<Guid, Dictionary<byte, HashSet<Guid>>> FoundTargets;

		protected abstract GalaxyBookmarkType BookmarkType { get; }

		/// <summary>
		/// Handoff between the coroutines: GetAreasAsync sets the flag and callback, and
		/// GetAreasCoroutine clears the flag and later invokes the callback.
		/// </summary>
		private bool _callGetAreas;
		private Action<Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>>> _onAreasReceived;
		
		#region AREA DATA HELPERS

		/// <summary>
		/// Clusters whose fetch has not yet reported back.
		/// </summary>
		private readonly HashSet<Guid> _pendingClusterData = new HashSet<Guid>();
		/// <summary>
		/// These buffers are reused across calls, so the dictionaries returned by the helper
		/// methods stay valid only until the same helper runs again.
		/// </summary>
		private readonly Dictionary<Guid, byte[]> _refinedInboundAreas = new Dictionary<Guid, byte[]>(32);
		private readonly List<byte> _refinedAreaList = new List<byte>(256);
		private readonly Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> _searchDomain = new Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>>(32);
		private readonly Dictionary<Guid, byte[]> _areasToRequest = new Dictionary<Guid, byte[]>(32);
		private readonly List<byte> _areaToRequestList = new List<byte>(256);
		#endregion

		#region AREA CACHE HELPERS
		protected MapSearchConstant MapSearchConstant { get { return Conf.Instance.MapSearchConstant; } }

		public bool IsSearchDone { get; protected set; }
		public string SearchName { get; set; }
		protected SearchParams Params { get; set; }
		protected int CurrentSearchRadius
		{
			get { return _currentSearchRadius; }
			set
			{
				_currentSearchRadius = value;
				MapSearchLog.Log("CurrentSearchRadius = " + _currentSearchRadius);
			}
		}
		/// <summary>
		/// Walks every area set on each read, so the cost grows with the number of results.
		/// </summary>
		protected int FoundTargetsCount
		{
			get
			{
				var counter = 0;
				foreach (var cluster in FoundTargets)
					foreach (var area in cluster.Value)
						counter += area.Value.Count;
				return counter;
			}
		}

		protected virtual void Awake()
		{
			_searchedDomain = new Dictionary<Guid, HashSet<byte>>();
			_excludedDomain = new Dictionary<Guid, HashSet<byte>>();

			FoundTargets = new Dictionary<Guid, Dictionary<byte, HashSet<Guid>>>();
			FoundTargetsList = new List<MapTarget>();
		}

		/// <summary>
		/// Removes the bookmark of every found target before destroying this object's GameObject;
		/// Destroy(gameObject) resolves to Unity's static Object.Destroy, not to this method.
		/// </summary>
		public void Destroy()
		{
			foreach (var cluster in FoundTargets)
				foreach (var area in cluster.Value)
					foreach (var id in area.Value)
						SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(id);
			Destroy(gameObject);
		}
		#endregion

		#region SEARCH CONTROLS
		public virtual void Search(Action<List<MapTarget>> onSearchCompleted = null)
		{
			IsSearchDone = false;
			StartCoroutine(SearchAsync(onSearchCompleted));
			StartCoroutine(GetAreasCoroutine());
		}

		IEnumerator SearchAsync(Action<List<MapTarget>> onSearchCompleted = null)
		{
			// Only the searched set is reset; targets found in earlier runs stay and count toward
			// MaxResults.
			_searchedDomain.Clear();
			CurrentSearchRadius = 1;
			// The limits are checked before each ring: with MaxSearchRadius 3, rings 1 and 2 are
			// searched and the loop stops when the radius reaches 3; MaxResults 0 ends the search
			// before any ring.
			while (!SearchConditionIsMet())
			{
				bool readyToContinue = false;
				// The ring counts as searched and the radius grows only after ProcessAreas invokes
				// its continuation; until then the loop below yields each frame.
				GetAreasAsync(searchDomain =>
				{
					ProcessAreas(searchDomain, () =>
					{
						MarkAsSearched(searchDomain);
						PostProcessing();
						readyToContinue = true;
					});
				});

				while (!readyToContinue)
				{
					yield return null;
				}
			}

			// Ends the endless GetAreasCoroutine loop.
			StopAllCoroutines();

			if (onSearchCompleted != null)
				onSearchCompleted(FoundTargetsList);

			IsSearchDone = true;
		}

		protected virtual void GetAreasAsync(Action<Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>>> onAreasReceived)
		{
			MapSearchLog.Log("Getting areas data");
			_callGetAreas = true;
			_onAreasReceived = onAreasReceived;
		}

		/// <summary>
		/// Runs for the whole search and acts only on frames where _callGetAreas is set.
		/// </summary>
		IEnumerator GetAreasCoroutine()
		{
			while (true)
			{
				if (_callGetAreas)
				{
					_callGetAreas = false;

					#region calculate
					// All areas within CurrentSearchRadius of the origin, grouped by cluster.
					Dictionary<Guid, byte[]> inboundAreas = ClusterLogic.GetIdsForInboundAreas(
						MapManager.Instance.CacheRepository,
						Params.OriginClusterId,
						(byte) Params.OriginAreaId,
						CurrentSearchRadius);

					Dictionary<Guid, byte[]> refinedInboundAreas = GetRefinedInboundAreas(inboundAreas);
					// Of the refined areas, only those whose cached state says they were never
					// requested are fetched.
					Dictionary<Guid, byte[]> areasToRequest = GetAreasToRequest(refinedInboundAreas);
					#endregion

					if (areasToRequest.Count != 0)
					{
						#region Fetch Missing Local Data Behaviour
						MapSearchLog.Log("Fetching missing local areas data");
						// One entry per cluster; the event callback removes a cluster on success
						// or failure, and the wait below ends when none remain.
						_pendingClusterData.Clear();
						foreach (var clusterId in areasToRequest.Keys)
							_pendingClusterData.Add(clusterId);

						GameEvents.Events.Fire(new MapFetchAreasEvent {AreasToRequest = areasToRequest, IsAsynchronous = true, CallBack = (success, clusterId, areas) =>
						{
							if (success)
							{
								_pendingClusterData.Remove(clusterId);
							}
							else
							{
								MapSearchLog.Log("Failed to retrieve areas data, retrying");
								// On failure this clusterId stops being pending, so the wait can
								// end. The re-armed flag runs the fetch again after the wait
								// ends.
								_pendingClusterData.Remove(clusterId);
								GetAreasAsync(_onAreasReceived);
							}
						}});
						while (_pendingClusterData.Count > 0)
						{
							yield return null;
						}
						// A failure re-armed the flag, and continue jumps back to the top of the
						// loop without yielding, recomputing and refetching for the same radius.
						if (_callGetAreas)
							continue;
						#endregion
					}

					#region Extract data for search domain
					MapSearchLog.Log("All local areas data acquired. Extracting local data...");
					// The domain is built from the cluster caches for every refined area, not just
					// the ones fetched above.
					var searchDomain = GetSearchDomain(refinedInboundAreas);
					_onAreasReceived(searchDomain);
					#endregion
				}
				yield return null;
			}
		}

		/// <summary>
		/// Only the cluster keys of inboundAreas are used: every area id from 0 to
		/// NumberOfAreasInCluster-1 is tested and kept if it is not the skipped origin, not already
		/// searched, not excluded and of a target type. Clusters left with no areas are dropped.
		/// </summary>
		protected Dictionary<Guid, byte[]> GetRefinedInboundAreas(Dictionary<Guid, byte[]> inboundAreas)
		{
			_refinedInboundAreas.Clear();
			foreach (var cluster in inboundAreas)
			{
				_refinedAreaList.Clear();
				for (var areaId = 0; areaId < GalaxyMapConfig.Instance.NumberOfAreasInCluster; areaId++)
				{
					if (IsOriginArea(cluster.Key, (byte)areaId))
						continue;

					if (IsSearched(cluster.Key, (byte) areaId))
						continue;

					if (IsExcluded(cluster.Key, (byte)areaId))
						continue;

					if(!IsTargetArea(cluster.Key, (byte)areaId))
						continue;

					_refinedAreaList.Add((byte)areaId);
				}

				if(_refinedAreaList.Count == 0)
					continue;

				// ToArray copies the list, so clearing the shared list for the next cluster leaves
				// this entry intact.
				_refinedInboundAreas.Add(cluster.Key, _refinedAreaList.ToArray());
			}
			return _refinedInboundAreas;
		}

		private bool IsOriginArea(Guid clusterId, byte areaId)
		{
			// True only for the origin area when IncludeOriginArea is false: origin area 5 is
			// skipped, but area 5 of another cluster is not.
			return clusterId == Params.OriginClusterId && areaId == Params.OriginAreaId && !Params.IncludeOriginArea;
		}

		/// <summary>
		/// Maps each area id to its cache entry, overwriting any entry already present.
		/// </summary>
		protected Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> GetSearchDomain(Dictionary<Guid, byte[]> inboundAreas)
		{
			_searchDomain.Clear();
			foreach (var cluster in inboundAreas)
			{
				if (!_searchDomain.ContainsKey(cluster.Key))
					_searchDomain.Add(cluster.Key, new Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>());

				var clusterCache = MapManager.Instance.CacheRepository.GetClusterCacheById(cluster.Key);
				foreach (var areaId in cluster.Value)
				{
					var area = clusterCache.GetAreaCache(areaId);
					if (!_searchDomain[cluster.Key].ContainsKey(areaId))
						_searchDomain[cluster.Key].Add(areaId, area);
					else
						_searchDomain[cluster.Key][areaId] = area;
				}
			}
			return _searchDomain;
		}

		protected Dictionary<Guid, byte[]> GetAreasToRequest(Dictionary<Guid, byte[]> searchDomain)
		{
			_areasToRequest.Clear();
			foreach (var cluster in searchDomain)
			{
				var clusterCache = MapManager.Instance.CacheRepository.GetClusterCacheById(cluster.Key);
				_areaToRequestList.Clear();
				foreach (var areaId in cluster.Value)
				{
					// Areas whose cache says they were already requested are left out.
					var areaIsRequested = clusterCache.GetAreaRequestedState(areaId);
					if (!areaIsRequested)
						_areaToRequestList.Add(areaId);
				}

				if(_areaToRequestList.Count == 0)
					continue;

				_areasToRequest.Add(cluster.Key, _areaToRequestList.ToArray());
			}
			return _areasToRequest;
		}

		private bool IsSearched(Guid clusterId, byte areaId)
		{
			// With IncludeSearchedAreas set, every ring rescans the inner areas as well.
			if (Params.IncludeSearchedAreas)
				return false;
			
			return _searchedDomain.ContainsKey(clusterId) && _searchedDomain[clusterId].Contains(areaId);
		}

		/// <summary>
		/// Linear scan of TargetAreas; an empty array means no area qualifies.
		/// </summary>
		private bool IsTargetArea(Guid clusterId, byte areaId)
		{
			var area = MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId);
			var areaType = area.GetAreaType(areaId);
			for (var i = 0; i < Params.TargetAreas.Length; i++)
			{
				var targetType = Params.TargetAreas[i];
				if (targetType == areaType)
					return true;
			}
			return false;
		}

		private bool IsExcluded(Guid clusterId, byte areaId)
		{
			return _excludedDomain.ContainsKey(clusterId) && _excludedDomain[clusterId].Contains(areaId);
		}

		/// <summary>
		/// Records every area handed to ProcessAreas so that later rings skip it.
		/// </summary>
		private void MarkAsSearched(Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> searchDomain)
		{
			foreach (var cluster in searchDomain)
			{
				if(!_searchedDomain.ContainsKey(cluster.Key))
					_searchedDomain.Add(cluster.Key, new HashSet<byte>());

				foreach (var area in cluster.Value)
				{
					if(!_searchedDomain[cluster.Key].Contains(area.Key))
						_searchedDomain[cluster.Key].Add(area.Key);
				}
			}
		}

		#endregion

		protected void AddGalaxyBookmark(Guid clusterId, byte areaId, Guid targetId, bool showNavigation = true, Action<Guid, Vector2> onTargetSpotted = null, Action<Guid> onTargetMoved = null)
		{
			SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.AddGalaxyBookmark(BookmarkType, clusterId, areaId, targetId, showNavigation, onTargetSpotted, onTargetMoved);
		}

		protected void RemoveGalaxyBookmark(Guid targetId)
		{
			SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(targetId);
		}

		protected virtual void PostProcessing()
		{
			// Each finished ring widens the next one by one.
			CurrentSearchRadius++;
		} 
		#region virtual functions

		protected virtual bool SearchConditionIsMet()
		{
			var conditionIsMet = FoundTargetsCount >= Params.MaxResults || CurrentSearchRadius >= Params.MaxSearchRadius;
			MapSearchLog.Log(conditionIsMet ? "Search has gotten ENOUGH targets or has reached max search radius" : "Search hasn't returned enough targets and hasn't reached max search radius");
			MapSearchLog.Log("Found targets: " + FoundTargetsCount);
			MapSearchLog.Log("Current search radius: " + CurrentSearchRadius);
			return conditionIsMet;
		}

		/// <summary>
		/// Overrides must call onProcessingDone when they finish, because SearchAsync waits for it
		/// before moving to the next ring.
		/// </summary>
		protected virtual void ProcessAreas(Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
		{
			MapSearchLog.Log("Processing areas data");
		}

		/// <summary>
		/// Returns false when MaxResults is reached or the id is already listed under the same
		/// cluster and area; duplicates are only detected within one area, so the same id under
		/// another area is added again.
		/// </summary>
		public virtual bool AddResult(Guid clusterId, byte areaId, Guid targetId)
		{
			if (FoundTargetsCount >= Params.MaxResults)
			{
				MapSearchLog.Log("Maximum target limit reached, not adding. Current found targets: " + FoundTargetsCount);
				return false;
			}

			if (!FoundTargets.ContainsKey(clusterId))
				FoundTargets.Add(clusterId, new Dictionary<byte, HashSet<Guid>>());

			if (!FoundTargets[clusterId].ContainsKey(areaId))
				FoundTargets[clusterId].Add(areaId, new HashSet<Guid>());

			if (!FoundTargets[clusterId][areaId].Contains(targetId))
			{
				FoundTargetsList.Add(new MapTarget(clusterId, areaId, targetId));
				FoundTargets[clusterId][areaId].Add(targetId);

				AddGalaxyBookmark(clusterId, areaId, targetId, true, Params.OnTargetSpotted, Params.OnTargetMoved);

				MapSearchLog.Log("NEW target found at " + clusterId + " - " + areaId + " | Id: " + targetId);
				return true;
			}

			MapSearchLog.Log("OLD target at " + clusterId + " - " + areaId + " | Id: " + targetId +" is already added, skipping");
			return false;
		}

		/// <summary>
		/// Finds an area set that holds the id, then removes the first list entry with that id, the
		/// set entry and the bookmark; an unknown id changes nothing, and emptied area sets stay in
		/// place.
		/// </summary>
		public virtual void RemoveResult(Guid targetId)
		{
			HashSet<Guid> targetHashset = null;
			foreach (var cluster in FoundTargets)
			{
				foreach (var area in cluster.Value)
				{
					if (area.Value.Any(id => id == targetId))
					{
						targetHashset = area.Value;
					}
				}
			}

			var mapTarget = FoundTargetsList.FirstOrDefault(target => target.TargetId == targetId);

			if (targetHashset != null)
			{
				FoundTargetsList.Remove(mapTarget);
				targetHashset.Remove(targetId);
				RemoveGalaxyBookmark(targetId);
			}
		}

		protected virtual Guid[] GetFoundTargetIds()
		{
			// The HashSet collapses ids found in more than one area.
			var targetIds = new HashSet<Guid>();

			foreach (var cluster in FoundTargets)
			{
				foreach (var area in cluster.Value)
				{
					foreach (var target in area.Value)
					{
						if (!targetIds.Contains(target))
							targetIds.Add(target);
					}
				}
			}

			return targetIds.ToArray();
		}

		public MapTarget[] GetFoundTargets()
		{
			// Returns a copy, in the order the targets were added.
			return FoundTargetsList.ToArray();
		}

		public virtual void UpdateSearch(Action onUpdateCompleted = null) { }
		#endregion
	}
}
