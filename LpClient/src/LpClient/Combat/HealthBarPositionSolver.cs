/*
 * Computes local offsets for a building's health bar, shield bar and swords icon. Each public
 * method passes its own default position and offset vector to GetBarLocalPosition, together with
 * the shared OFFSET_COEFFICIENT. GetBarLocalPosition returns the default when the transform has no
 * BuildingProperties and otherwise derives the position from the building's inner width.
 */
using UnityEngine;
using LpClient.BuildingSystem.Building;

namespace LpClient.Combat
{
    public class HealthBarPositionSolver
    {
        public static Vector3 DEFAULT_HEALTHBAR_LOCAL_POSITION = new Vector3(2.5f, 2.5f, -1);
        public static Vector3 OFFSET_VECTOR = new Vector3(-1f, -1f, -1);

        public static Vector3 DEFAULT_SHIELDBAR_LOCAL_POSITION = new Vector3(3, 3, -1);
        public static Vector3 SHIELD_OFFSET_VECTOR = new Vector3(-0.6f, -0.6f, -1);

        public static Vector3 DEFAULT_SWORDS_LOCAL_POSITION = new Vector3(-1.5f, -1.5f, -1);
        public static Vector3 SWORDS_OFFSET_VECTOR = new Vector3(-0.3f, -0.3f, -1);

        public static Vector3 GetBuildingBarLocalPosition(Transform building)
        {
            return GetBarLocalPosition(building, DEFAULT_HEALTHBAR_LOCAL_POSITION, OFFSET_COEFFICIENT, OFFSET_VECTOR);
        }

        public static Vector3 GetShieldBarLocalPosition(Transform building)
        {
            return GetBarLocalPosition(building, DEFAULT_SHIELDBAR_LOCAL_POSITION, OFFSET_COEFFICIENT, SHIELD_OFFSET_VECTOR);
        }

        public static Vector3 GetSwordsLocalPosition(Transform building)
        {
            return GetBarLocalPosition(building, DEFAULT_SWORDS_LOCAL_POSITION, OFFSET_COEFFICIENT, SWORDS_OFFSET_VECTOR);
        }

        /// <summary>
        /// Shared by all three positions, so changing this static value moves every bar and icon.
        /// </summary>
        public static float OFFSET_COEFFICIENT = 0.8f;

        private static Vector3 GetBarLocalPosition(Transform building, Vector3 defaultPos, float offsetCoef, Vector3 offsetVector)
        {
            // The default is returned only when the transform has no BuildingProperties.
            Vector3 lp = defaultPos;

            BuildingProperties bp = building.GetComponent<BuildingProperties>();

            if (bp != null)
            {
                // Only InnerSize.x is read, and it is used for both the x and y axes.
                float sizeMax = bp.InnerSize.x;
                // Example for the health bar: with InnerSize.x 4, (4,4,0) times 0.8 is
                // (3.2,3.2,0), and adding (-1,-1,-1) gives (2.2,2.2,-1).
                lp = new Vector3(sizeMax, sizeMax, 0) * offsetCoef;
                lp += offsetVector;
            }

            return lp;
        }

    }
}
