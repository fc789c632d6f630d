/*
 * Singleton for MonoBehaviours: Awake publishes this object as Instance and OnDestroy sets it back
 * to null. Instance is null before the first Awake and after destruction. A later instance
 * overwrites the earlier one, and destroying any instance clears it. Subclasses that override
 * either method must call the base version.
 */
using UnityEngine;

namespace LpClient.Utility.Generic
{
    /// <summary>
    /// This is a monobehaviour specific singleton. Use when your singleton is either an 
    /// update method, coroutine, or monobehaviour in general. This is the new, simplified
    /// monobehaviour singleton. It is accessed in the same manner as the generic singleton,
    /// and is similarly intuitive
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SingletonMonoBehaviourSimple<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            // Yields null if the subclass is not actually a T.
            Instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            Instance = null;
        }
    }
}
