/*
 * Two static lookup helpers: one collects every GameObject returned by FindObjectsOfType that sits
 * on a given layer, and the other picks the transform nearest a 2D point.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.CombatProto
{
    public class FindObjects : MonoBehaviour
    {
  
        public static GameObject[] FindGameObjectsWithLayer(int layer)
        {
            var goArray = FindObjectsOfType(typeof (GameObject)) as GameObject[];
            var goList = new List<GameObject>();
            for (int i = 0; i < goArray.Length; i++)
            {
                if (goArray[i].layer == layer)
                {
                    goList.Add(goArray[i]);
                }
            }
            // Returns null rather than an empty array when nothing is on the layer, so callers
            // must check for null.
            if (goList.Count == 0)
            {
                return null;
            }
            return goList.ToArray();
        }

        public static Transform GetClosestTransform(Vector2 position, Transform[] objects)
        {
            if (objects.Length == 0)
            {
                return null;
            }
            
            Transform tMin = objects[0];
            for (int i = 0; i < objects.Length; i++)
            {
                // Distance uses only x and y. The strict less-than keeps the earliest of equally
                // close transforms; for example, from (0, 0) both (3, 4) and (0, 5) are at
                // distance 5, and the first one wins.
                if (Vector2.Distance(position, objects[i].position) < Vector2.Distance(position, tMin.position))
                {
                    tMin = objects[i];
                }
            }
            return tMin;
        }
    }
}
