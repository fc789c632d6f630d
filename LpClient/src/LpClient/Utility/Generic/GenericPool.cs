/*
 * Stack-based object pool. Spawn pops the most recently despawned object, or calls the supplied
 * factory when the stack is empty. Despawn pushes an object back. Neither method changes the
 * object's active state; that is left to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LpClient.Utility.Generic
{
    /// <summary>
    /// Used for pooling objects
    /// </summary>
    public class GenericPool
    {
        public delegate GameObject SpawnNew();

        private SpawnNew spawnNewObjectFunction;
        private Stack<GameObject> _stack;

        public GenericPool(SpawnNew function)
        {
            this.spawnNewObjectFunction = function;
            _stack = new Stack<GameObject>();
        }

        public GameObject Spawn()
        {
            if (_stack.Count > 0)
            {
                return _stack.Pop();
            }

            return spawnNewObjectFunction();
        }

        public void Despawn(GameObject obj)
        {
            _stack.Push(obj);
        }
    }
}
