// Stand-in for BestHTTP's HTTPManager and HTTPUpdateDelegator: request callbacks are queued and run
// on the main thread by a hidden GameObject once per frame, as BestHTTP does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BestHTTP
{
    public static class HTTPManager
    {
        static readonly Queue<Action> s_Queue = new Queue<Action>();

        /// <summary>
        /// In this stub OnUpdate only runs queued callbacks until the queue is empty, unlike
        /// BestHTTP, whose OnUpdate also manages connections and request timeouts.
        /// </summary>
        public static void OnUpdate()
        {
            while (true)
            {
                Action action;
                lock (s_Queue)
                {
                    if (s_Queue.Count == 0)
                    {
                        return;
                    }
                    action = s_Queue.Dequeue();
                }
                action();
            }
        }

        internal static void EnsureRunning()
        {
            HTTPUpdateDelegator.CheckInstance();
        }

        internal static void Post(Action action)
        {
            lock (s_Queue)
            {
                s_Queue.Enqueue(action);
            }
        }
    }

    public class HTTPUpdateDelegator : MonoBehaviour
    {
        static HTTPUpdateDelegator s_Instance;

        public static void CheckInstance()
        {
            if (s_Instance == null)
            {
                var go = new GameObject("HTTP Update Delegator");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<HTTPUpdateDelegator>();
            }
        }

        private void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}
