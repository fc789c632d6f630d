/*
 * Base for scene handlers that gives them shortcuts to the BuildingManagementHandler singleton.
 * Each property reads Instance on every access, so it reflects the current singleton and nothing
 * is cached.
 */
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.NewInputSystem.SceneHandlers
{
    public class BaseSceneBuildingHandler : MonoBehaviour
    {
        /// <summary>
        /// Null when no instance exists, and the other properties would then fail, so callers such
        /// as ApplyRelation check this first.
        /// </summary>
        protected BuildingManagementHandler _buildingManagement
        {
            get { return BuildingManagementHandler.Instance; }
        }

        protected Transform CurrentPlacingBuilding
        {
            get { return _buildingManagement.CurrentPlacingBuilding; }
            set { _buildingManagement.CurrentPlacingBuilding = value; }
        }

        protected Transform CurrentSelectedBuilding
        {
            get { return _buildingManagement.CurrentSelectedBuilding; }
        }

        protected Dictionary<BuildingType, Transform> BuildingVisualPrefabs
        {
            get { return BuildingManagementHandler.Instance.BuildingVisualPrefabs; }
        }
    }
}
