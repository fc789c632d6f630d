// Stand-in for the Unity engine: MonoBehaviour, the scripted component. Its lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, ...) are found by
// name as Unity does and are called by GameObject (activation) and EngineLoop (frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool m_Awoken;
        internal bool m_IsOn;
        internal bool m_Started;
        bool m_DestroyCalled;

        public bool useGUILayout { get; set; }

        // Finds a message method as Unity does: any visibility, declared on the script or a base class;
        // a parameterless one first, else one with a single parameter.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (s_Methods.TryGetValue((type, name), out m))
                return m;
            MethodInfo withArg = null;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.ContainsGenericParameters)
                        continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0)
                    {
                        m = mi;
                        break;
                    }
                    if (n == 1 && withArg == null)
                        withArg = mi;
                }
            }
            m = m ?? withArg;
            s_Methods[(type, name)] = m;
            return m;
        }

        // Calls a message by name; returns false when the script has no such method.
        internal bool CallMessage(string name, object arg = null)
        {
            var m = FindMethod(GetType(), name);
            if (m == null)
                return false;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                var routine = result as IEnumerator;
                // A message method that returns an IEnumerator is started here as a coroutine,
                // whatever its name. So in this stub, an Update written as an iterator starts a
                // new coroutine on every frame. Unity instead reports a script error that Update()
                // can not be a coroutine.
                if (routine != null)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
            }
            return true;
        }

        internal void OnActivated()
        {
            if (m_Destroyed || m_GameObject == null)
                return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                CallMessage("Awake");
            }
            if (enabled && !m_IsOn && !m_Destroyed && m_GameObject.activeInHierarchy)
            {
                m_IsOn = true;
                CallMessage("OnEnable");
            }
        }

        internal void OnDeactivated()
        {
            if (m_IsOn)
            {
                m_IsOn = false;
                CallMessage("OnDisable");
            }
            if (m_GameObject != null && !m_GameObject.activeInHierarchy)
                StopAllCoroutines();
        }

        internal void CallDestroy()
        {
            if (m_DestroyCalled)
                return;
            m_DestroyCalled = true;
            if (m_Awoken)
                CallMessage("OnDestroy");
            StopAllCoroutines();
            CancelInvoke();
            EngineLoop.Unregister(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.StartCoroutine(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var c = StartCoroutine(routine);
            if (c != null)
                c.m_MethodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(this, c => c.m_Root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.IsInvoking(this, methodName);
        }
    }
}
