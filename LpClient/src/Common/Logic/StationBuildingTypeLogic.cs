/*
 * Maps an alliance station type to the building type whose data it uses. The default is
 * BuildingType.None.
 */
using CommonData.TypeEnums;

namespace Common.Logic
{
    public class StationBuildingTypeLogic
    {
        public static BuildingType GetBuildingType(AllianceStationType allianceStationType)
        {
            var buildingType = BuildingType.None;
            switch (allianceStationType)
            {
            	case AllianceStationType.AlliancBank:
            	    buildingType = BuildingType.AllianceBank;
            		break;
                case AllianceStationType.Warehouse:
            	    buildingType = BuildingType.AllianceWarehouse;
            		break;
                // AllianceStatus, like any type without a case, keeps the None default instead of
                // throwing.
                case AllianceStationType.AllianceStatus:
                    break;
                // The remaining cases map combat stations to relic building types, while Bank and
                // Warehouse map to alliance buildings.
                case AllianceStationType.ArmourHp:
                    buildingType = BuildingType.RelicHp;
                    break;
                case AllianceStationType.WeaponState:
                    buildingType = BuildingType.RelicAttackSpeed;
                    break;
                case AllianceStationType.WeaponDamage:
                    buildingType = BuildingType.RelicAttack;
                    break;
                case AllianceStationType.Armor:
                    buildingType = BuildingType.RelicArmor;
                    break;
            }

            return buildingType;
        }
    }
}
