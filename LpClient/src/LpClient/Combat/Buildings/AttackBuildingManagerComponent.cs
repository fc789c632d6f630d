/*
 * Supplies combat building views from buildings already present in BuildingManager rather than
 * creating new objects. For wormholes it also scales the "Shield" child to the configured shield
 * radius on all three axes before returning the BuildingComponent.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat;
using Common.Constants;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class AttackBuildingManagerComponent : MonoBehaviour, IAttackBuildingManagerView
    {
        public IBuildingView CreateBuilding(BuildingCommon buildingCommon)
        {
            // The building must already exist in BuildingManager under this id.
            var building = BuildingManager.instance.GetBuildingWithId(buildingCommon.Id);

            var buildingType = (BuildingType)buildingCommon.Type;
            if (buildingType == BuildingType.Wormhole)
            {
                var stats = Conf.Instance.GetBuildingConstant(
                    (BuildingType)(int)buildingCommon.Type
                );
                var shield = building.transform.FindChild("Shield");

                shield.transform.localScale = new Vector3(stats.ShieldRadius, stats.ShieldRadius, stats.ShieldRadius);
            }

            return building.GetComponent<BuildingComponent>();
        }
    }
}
