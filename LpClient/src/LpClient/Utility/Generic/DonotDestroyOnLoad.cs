/*
 * Keeps its GameObject alive across scene loads and records it in a static list.
 * CleanUpImmortalObjects can then destroy every such object at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Utility.Generic
{
    public class DonotDestroyOnLoad : MonoBehaviour
    {
        static readonly List<GameObject> ImmortalObjects = new List<GameObject>();

        private void Awake()
        {
            ImmortalObjects.Add(gameObject);
            DontDestroyOnLoad(gameObject);
        }

        public static void CleanUpImmortalObjects()
        {
            foreach (GameObject go in ImmortalObjects)
            {
                // Objects already destroyed elsewhere compare equal to null in Unity and are
                // skipped.
                if (go != null)
                {
                    Destroy(go);
                }
            }

            // Clearing lets the next set of objects register from scratch.
            ImmortalObjects.Clear();
        }
    }
}
