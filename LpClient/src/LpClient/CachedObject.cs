using System;

namespace LpClient
{
	/// <summary>
    /// Provides a facility for caching a singleton object that lasts only for certain seconds.
    /// Client code can determine whether the object is present or expired.
    /// </summary>
    /// <typeparam name="T">Type of object that is to be cached.</typeparam>
	public class CachedObject<T> where T : class {

		private readonly int _timeToLiveSeconds;
		private DateTime _time;
		private T _cachedObject;
        private T _potentiallyStaleObject;
        public bool IsFetching { get; private set; }

        /// <summary>
        /// Initialize the caching facility.
        /// </summary>
        /// <param name="timeToLiveSeconds">Number of seconds after which the object becomes stale.</param>
        public CachedObject(int timeToLiveSeconds)
        {
			_timeToLiveSeconds = timeToLiveSeconds;
		}

        public void NoteFetching()
        {
            IsFetching = true;
        }

		/// <summary>
		/// Get the cached object if it hasn't passed its time to live, otherwise null.
		/// </summary>
		/// <returns>The object or null if it has passed its time to live.</returns>
		public T Get()
		{
			// Before any Set, _time is DateTime.MinValue, so Get returns null.
			if ((DateTime.UtcNow - _time).TotalSeconds > _timeToLiveSeconds)
			{
				// Expiry clears only the fresh copy; GetPotentiallyStale still returns the value.
				_cachedObject = null;
			}
			return _cachedObject;
		}

        /// <summary>
        /// Get the cached object, which may potentially be stale.
        /// </summary>
        public T GetPotentiallyStale()
        {
            return _potentiallyStaleObject;
        }

		/// <summary>
		/// Set the object to cache.
		/// </summary>
		/// <param name="objectToCache">Object to cache.</param>
		public void Set(T objectToCache)
		{
			_cachedObject = objectToCache;
            _potentiallyStaleObject = objectToCache;
			_time = DateTime.UtcNow;
		    // A Set ends the fetching state that NoteFetching started.
		    IsFetching = false;
		}

	    /// <summary>
	    /// Replaces the value but keeps the old timestamp and the fetching flag, so expiry time
	    /// does not move.
	    /// </summary>
	    public void SetWithoutTouchingTTL(T objectToCache)
		{
			_cachedObject = objectToCache;
            _potentiallyStaleObject = objectToCache;
		}

		/// <summary>
		/// Resets the cached object.
		/// </summary>
		public void ResetCache()
		{
			// The potentially stale copy is kept.
			_cachedObject = null;
		}
	}
}
