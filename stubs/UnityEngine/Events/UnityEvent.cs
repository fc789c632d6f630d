// Stand-in for the Unity engine: UnityEngine.Events, delegates and invokable listener lists.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> m_Listeners = new List<System.Delegate>();

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        internal System.Delegate[] Snapshot()
        {
            return m_Listeners.ToArray();
        }
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            // Only the first matching entry goes here, as also in the generic event below; Unity
            // removes every registration of that listener.
            m_Listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction a in Snapshot())
                a();
        }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Snapshot())
                a(arg0);
        }
    }
}
