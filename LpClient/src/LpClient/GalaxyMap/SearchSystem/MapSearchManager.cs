/*
 * Singleton registry of running map searches keyed by a string id. StartSearch creates a
 * GameObject named after the id, attaches the requested MapSearch subtype, starts it and records
 * it; DestroySearch removes the search's bookmarks, destroys its object and forgets the id.
 */
using System;
using System.Collections.Generic;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem
{
	public class MapSearchManager : SingletonMonoBehaviourSimple<MapSearchManager>
	{
		private readonly Dictionary<string, MapSearch> _activeSearches = new Dictionary<string, MapSearch>();

		public void StartSearch(string searchId, Type mapSearchType, Action<List<MapTarget>> onSearchCompleted = null)
		{
			// An id already in use is ignored, along with its completion callback.
			if (!_activeSearches.ContainsKey(searchId))
			{
				var go = new GameObject();
				go.name = searchId;
				go.AddComponent(mapSearchType);
				var mapSearch = go.GetComponent(mapSearchType) as MapSearch;

				if (mapSearch != null)
				{
					mapSearch.SearchName = searchId;
					mapSearch.Search(onSearchCompleted);
					_activeSearches.Add(searchId, mapSearch);
				}
				else
				{
					// Thrown when the added component is not a MapSearch.
					throw new InvalidOperationException("Couldn't get map search type, wrong type input");
				}
			}
		}

		public void DestroySearch(string searchId)
		{
			var search = GetSearch(searchId);
			// Unknown ids are ignored.
			if (search != null)
			{
				search.Destroy();
				_activeSearches.Remove(searchId);
			}
		}

		public MapSearch GetSearch(string searchId)
		{
			MapSearch search;
			_activeSearches.TryGetValue(searchId, out search);
			return search;
		}
	}
}
