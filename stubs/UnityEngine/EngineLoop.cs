// Stand-in for the Unity engine's player loop. The start (example/) calls EngineLoop.Tick() once per
// frame. Each call runs the scene loads asked for in the frame before, advances Time, then runs in
// Unity's order: FixedUpdate steps, Start of new scripts, Update, Invoke/InvokeRepeating timers,
// coroutines, LateUpdate, WaitForEndOfFrame coroutines and the destructions queued by Object.Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public float Repeat;
        }

        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

        // Runs one frame. deltaTime < 0 takes the real time since the previous call.
        public static void Tick(float deltaTime = -1f)
        {
            SceneManagement.SceneManager.RunPendingLoads();
            Time.BeginFrame(deltaTime);

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixedStep();
                foreach (var b in s_Behaviours.ToArray())
                {
                    if (b.m_IsOn && b.m_Started)
                        b.CallMessage("FixedUpdate");
                }
                RunCoroutines(Phase.Fixed);
                Time.EndFixedStep();
            }

            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_IsOn && !b.m_Started)
                {
                    b.m_Started = true;
                    b.CallMessage("Start");
                }
            }
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_IsOn && b.m_Started)
                    b.CallMessage("Update");
            }
            RunInvokes();
            RunCoroutines(Phase.Update);
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_IsOn && b.m_Started)
                    b.CallMessage("LateUpdate");
            }
            RunCoroutines(Phase.EndOfFrame);
            RunDestroys();
        }

        internal static void Register(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
        }

        internal static void Unregister(MonoBehaviour b)
        {
            s_Behaviours.Remove(b);
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_IsOn)
                    b.CallMessage(message, arg);
            }
        }

        // One started by a coroutine's step waits before that one, as Unity queues each coroutine's
        // wait when it yields and the new one yields first.
        internal static void StartCoroutine(Coroutine c)
        {
            var index = s_Stepping == null ? -1 : s_Coroutines.IndexOf(s_Stepping);
            if (index < 0)
                s_Coroutines.Add(c);
            else
                s_Coroutines.Insert(index, c);
            Step(c);
            if (c.m_Done)
                s_Coroutines.Remove(c);
        }

        static Coroutine s_Stepping;

        static void Step(Coroutine c)
        {
            var outer = s_Stepping;
            s_Stepping = c;
            try
            {
                c.Step();
            }
            finally
            {
                s_Stepping = outer;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && match(c))
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                }
            }
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || !c.Ready(phase))
                    continue;
                Step(c);
                if (c.m_Done)
                    s_Coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.At > Time.time || !s_Invokes.Contains(e))
                    continue;
                if (e.Repeat > 0f)
                    e.At += e.Repeat;
                else
                    s_Invokes.Remove(e);
                if (e.Owner.m_Destroyed)
                    s_Invokes.Remove(e);
                else if (!e.Owner.CallMessage(e.Method))
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t <= 0f)
                obj.m_DestroyQueued = true;
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.Value > Time.time)
                    continue;
                s_Destroys.Remove(d);
                if (d.Key)
                    d.Key.DestroyNow();
            }
        }
    }
}
