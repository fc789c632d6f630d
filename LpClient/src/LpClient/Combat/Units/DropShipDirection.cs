/*
 * Each time the dropship is enabled, points its eight-direction sprite at the scene's
 * BuildingManager; if no BuildingManager exists, the look target stays unchanged.
 */
using LpClient.BuildingSystem.Building;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Units
{
    [RequireComponent(typeof(SpriteRenderer))]
    [RequireComponent(typeof(Sprite8Direction))]
    public class DropShipDirection : MonoBehaviour
    {
        private Sprite8Direction _sprite8Direction;

        void Awake()
        {
            _sprite8Direction = GetComponent<Sprite8Direction>();
        }

        void OnEnable()
        {
            if (FindObjectOfType<BuildingManager>() != null)
                _sprite8Direction.LookTarget = FindObjectOfType<BuildingManager>().transform;
        }
    }
}
