/*
 * Keeps callbacks in a table keyed by payload type. AddListener chains delegates under typeof(T),
 * RemoveListener unchains them and drops entries that become empty, and RaiseCallBack looks up a
 * Type and invokes the stored chain dynamically.
 */
using System;
using System.Collections.Generic;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class NetworkHandlingEvent : GameEvent
    {
        public delegate void NetworkHandlingCallBack<T>(bool result, T e);

        /// <summary>
        /// Defaults to an empty static handler, so invoking it before it is replaced does nothing.
        /// </summary>
        public Action HandleIllegalMove = OnHandleIllegalMove;

        /// <summary>
        /// Each value is a combined NetworkHandlingCallBack&lt;T&gt; chain for the key's type T.
        /// </summary>
        private Dictionary<Type, Delegate> callBacks = new Dictionary<Type, Delegate>();

        static void OnHandleIllegalMove() {}

        public void AddListener<T>(NetworkHandlingCallBack<T> eventDelegate)
        {
            Delegate networkHandlingCallBack;

            if (callBacks.TryGetValue(typeof(T), out networkHandlingCallBack))
            {
                callBacks[typeof(T)] = Delegate.Combine(networkHandlingCallBack, eventDelegate);
            }
            else
            {
                callBacks[typeof(T)] = eventDelegate;
            }
        }

        public void RemoveListener<T>(NetworkHandlingCallBack<T> eventDelegate)
        {
            Delegate networkHandlingCallBack;

            if (callBacks.TryGetValue(typeof(T), out networkHandlingCallBack))
            {
                Delegate newDel = Delegate.Remove(networkHandlingCallBack, eventDelegate);
                // Delegate.Remove returns null once the last delegate is gone, so the key is
                // removed instead of holding null.
                if (newDel == null)
                {
                    callBacks.Remove(typeof(T));
                }
                else
                {
                    callBacks[typeof(T)] = newDel;
                }
            }
        }

        public void RaiseCallBack(Type keyType, params object[] parameters)
        {
            if (callBacks.ContainsKey(keyType))
            {
                // The parameters must match the chain's signature, a bool followed by a T, or
                // DynamicInvoke throws; a keyType with no listeners is ignored.
                callBacks[keyType].DynamicInvoke(parameters);
            }
        }
    }
}
