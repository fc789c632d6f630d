/*
 * Instantiates a prefab at a world position and puts it under this root with unit local scale and
 * identity local rotation, then returns the new object.
 */
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using UnityEngine;

namespace LpClient.WorldSpaceUI
{
    public class WorldSpaceUIRoot : MonoBehaviour
    {
        public GameObject AddObject(GameObject prefab, Vector3 pos)
        {
            var building =
                UnityEngine.Object.Instantiate(
                    prefab,
                    pos,
                    Quaternion.identity) as GameObject;

            // Reparenting through the parent property keeps the world position given at
            // instantiation. Only scale and rotation are reset.
            building.transform.parent = transform;
            building.transform.localScale = Vector3.one;
            building.transform.localRotation = Quaternion.identity;

            return building;
        }
    }
}
