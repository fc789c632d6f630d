/*
 * Predicts a spawned prefab's name, e.g. "Ship" becomes "Ship(Clone)".
 */
using static LpClient.ClientLogic.ClientConstants;

namespace LpClient.ClientLogic
{
    public class SpawnPrefabLogic
    {
        public static string GetSpawnObjectName(string prefabName)
        {
            return prefabName + ClonedObjectSuffix;
        }
    }
}
