/*
 * Holds a building type, a management handler and a count (default 50); it defines no behaviour.
 */
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.NewInputSystem.SceneHandlers
{
    public class BuildingManagementShortcut : MonoBehaviour
    {
        public BuildingType Type;
        public PlayerOwnManagementHandler Handler;
        public int Count = 50;
    }
}
