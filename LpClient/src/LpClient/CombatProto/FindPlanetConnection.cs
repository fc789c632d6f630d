using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LpClient.CombatProto
{
    /// <summary>
    /// Marks whether this object reaches a "Planet"-tagged object through the Linking connections.
    /// It is recomputed every frame.
    /// </summary>
    public class FindPlanetConnection : MonoBehaviour
    {
        private Linking _linking;

        public bool IsConnected { get; private set; }

        private void Awake()
        {
            IsConnected = false;
            _linking = GetComponent<Linking>();
        }

        // Update is called once per frame
        private void Update()
        {
            checkConnection();
        }

        private void checkConnection()
        {
            // If this GameObject is not the planet, continue with the recursion.
            if (!gameObject.CompareTag("Planet"))
            {
                IsConnected = CheckPlanetConnection(new List<GameObject>());
            }
            else
            {
                IsConnected = true;
            }
        }

        /// <summary>
        /// Checks if current object is connected to planet.
        /// </summary>
        /// <param name="visitedObjects">List of objects that this object was already checked.</param>
        /// <returns>Returns true if it is possible to reach the planet else: false.</returns>
        public bool CheckPlanetConnection(List<GameObject> visitedObjects)
        {
            // Elimates visited GameObjects from Linking.Connections
            List<GameObject> checkableLinks = _linking.Connections.Except(visitedObjects).ToList();

            // Check if it is the planet, return true
            if (gameObject.CompareTag("Planet"))
            {
                return true;
            }

            // If all links has been checked, then return false.
            if (checkableLinks.Count == 0)
            {
                return false;
            }

            visitedObjects.Add(gameObject);

            // Check trough all the links if you are connected to the planet.
            for (int i = 0; i < checkableLinks.Count; i++)
            {
                // Destroyed links can remain in Connections until the next Linking update, so null
                // entries are skipped.
                if (checkableLinks[i] != null && checkableLinks[i].GetComponent<FindPlanetConnection>().CheckPlanetConnection(visitedObjects))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
