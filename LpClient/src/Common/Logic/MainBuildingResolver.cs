/*
 * Decides whether a building type counts as a base's main building, and finds the building that
 * plays that role in a set of buildings. SolveIfMain checks the type against a fixed list of enum
 * values, and GetMainBuilding casts each building's integer Type to BuildingType and applies that
 * check. The list mixes command centers, production and service buildings, faction headquarters
 * and event main buildings.
 */
using System.Linq;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

namespace Common.Logic
{
    public static class MainBuildingResolver
    {
        /// <summary>
        /// Building types that count as a base's main building.
        /// </summary>
        public static bool SolveIfMain(BuildingType buildingType)
        {
            // Any type not named here returns false, including integer values that match no enum
            // member. A new main-building type must be added to this list, or GetMainBuilding will
            // not find it.
            return buildingType == BuildingType.CommandCenter1 ||
                   buildingType == BuildingType.CommandCenter2 ||
                   buildingType == BuildingType.CommandCenter3 ||
                   buildingType == BuildingType.Alloy ||
                   buildingType == BuildingType.Exo ||
                   buildingType == BuildingType.Plastic ||
                   buildingType == BuildingType.Plastic2 ||
                   buildingType == BuildingType.Plastic3 ||
                   buildingType == BuildingType.EnergySilo ||
                   buildingType == BuildingType.JobCenter ||
                   buildingType == BuildingType.JobCenter1 ||
                   buildingType == BuildingType.JobCenter2 ||
                   buildingType == BuildingType.JobCenter3 ||
                   buildingType == BuildingType.INSBuilding ||
                   buildingType == BuildingType.House ||
                   buildingType == BuildingType.ResearchFacility ||
                   buildingType == BuildingType.Armory ||
                   buildingType == BuildingType.Spaceport ||
                   buildingType == BuildingType.INSCommunicationHut ||
                   buildingType == BuildingType.BotHQ ||
                   buildingType == BuildingType.OverseerHQ ||
                   buildingType == BuildingType.EventMainBuildingCluster ||
                   buildingType == BuildingType.EventMainBuildingExposedShipment ||
                   buildingType == BuildingType.EventMainBuildingDeepSpace ||
                   buildingType == BuildingType.EventMainBuildingInvasion ||
                   buildingType == BuildingType.EventMainBuildingWarzone;
        }

        /// <summary>
        /// A null array makes FirstOrDefault throw ArgumentNullException, and a null element throws
        /// when its Type is read. When several buildings match, the later ones are ignored.
        /// </summary>
        public static IBuildingData GetMainBuilding(IBuildingData[] buildings)
        {
            // Returns the first matching building in array order, or null when none match.
            IBuildingData mainBuilding = buildings.FirstOrDefault(b => SolveIfMain((BuildingType)b.Type));
            return mainBuilding;
        }
    }
}
