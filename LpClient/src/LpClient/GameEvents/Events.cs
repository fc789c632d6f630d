/*
 * Routes game events to listeners through one static instance that maps each concrete event type
 * to an EventDelegateCollection. InitializeInstance must run before any AddListener,
 * RemoveListener or Fire call, or those calls throw.
 */
using System;
using System.Collections.Generic;

namespace LpClient.GameEvents
{
    public class Events
    {
        private static Events _instance;

        public delegate void EventDelegate<in T>(T e) where T : GameEvent;

        private readonly Dictionary<Type, EventDelegateCollection> _delegates = new Dictionary<Type, EventDelegateCollection>();
        private static Events Instance
        {
            get
            {
                if (_instance == null)
                {
                        // Reached whenever AddListener, RemoveListener or Fire is called before
                        // InitializeInstance.
                        throw new InvalidOperationException("Please don't access Events before its initialized");
                }

                return _instance;
            }
        }

        /// <summary>
        /// Replaces any existing instance, dropping all registered listeners.
        /// </summary>
        public static void InitializeInstance()
        {
            _instance = new Events();
        }

        public static void AddListener<T>(EventDelegate<T> eventDelegate) where T : GameEvent
        {
            // A collection is created for each event type the first time a listener registers for
            // it.
            if (!Instance._delegates.ContainsKey(typeof(T)))
                Instance._delegates[typeof(T)] = new EventDelegateCollection();

            Instance._delegates[typeof(T)].Add(eventDelegate);
        }

        public static void RemoveListener<T>(EventDelegate<T> eventDelegate) where T : GameEvent
        {
            if (Instance._delegates.ContainsKey(typeof(T)))
                Instance._delegates[typeof(T)].Remove(eventDelegate);
        }

        /// <summary>
        /// A null event is ignored. Lookup uses the exact runtime type, so a listener registered
        /// for a base type such as StationEvent does not receive a StationActivateEvent.
        /// </summary>
        public static void Fire(GameEvent e)
        {
            if (e == null)
            {
                return;
            }

            Type eventType = e.GetType();

            if (Instance._delegates.ContainsKey(eventType))
                Instance._delegates[eventType].Fire(e);
        }
    }
}
