// Part of the PusherClient stand-in: runs the connection's callbacks on the main thread, once per
// frame, from a hidden GameObject, as the real client hands socket messages to Unity's thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PusherClient
{
    public class PusherDispatcher : MonoBehaviour
    {
        static readonly Queue<Action> s_Queue = new Queue<Action>();
        static PusherDispatcher s_Instance;

        internal static void EnsureRunning()
        {
            if (s_Instance == null)
            {
                var go = new GameObject("PusherDispatcher");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<PusherDispatcher>();
            }
        }

        internal static void Post(Action action)
        {
            lock (s_Queue)
            {
                s_Queue.Enqueue(action);
            }
        }

        private void Update()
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
    }
}
