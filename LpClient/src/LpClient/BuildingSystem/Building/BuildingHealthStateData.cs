/*
 * Holds a building's health, damage and destroyed flag built from either of two server records,
 * deriving the missing value from the type's maximum health at the building's current level.
 */
using System;
using Common.Constants;
using CommonData.EntityCommons;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingHealthStateData
    {
        public BuildingHealthStateData(BuildingHealthStateCommon buildingHealthStateCommon, BuildingCommon buildingCommon)
        {
            var buildingConstants = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
            Id = buildingHealthStateCommon.Id;
            // Damage is max health minus current health: a maximum of 1000 and health of 700 give
            // 300.
            Damage = buildingConstants.MaxHealth[buildingCommon.Level] - buildingHealthStateCommon.Health;
            Health = buildingHealthStateCommon.Health;
            IsDestroyed = buildingHealthStateCommon.IsDestroyed;
        }
        
        public BuildingHealthStateData(EventBuildingDamageStateCommon eventBuildingDamageStateCommon,
            BuildingCommon buildingCommon)
        {
            var buildingConstants = Conf.Instance.GetBuildingConstant(buildingCommon.Type);
            Id = eventBuildingDamageStateCommon.Id;
            Damage = eventBuildingDamageStateCommon.Damage;
            Health = buildingConstants.MaxHealth[buildingCommon.Level] - Damage;
            // Destroyed once damage reaches max health; with a maximum of 1000, 400 damage gives
            // 600 health and not destroyed.
            IsDestroyed = eventBuildingDamageStateCommon.Damage >= buildingConstants.MaxHealth[buildingCommon.Level];
        }

        public Guid Id { get; private set; }

        public Int32 Damage { get; private set; }

        public Int32 Health { get; private set; }

        public Boolean IsDestroyed { get; private set; }
    }
}
