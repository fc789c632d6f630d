/*
 * Distinguishes test builds from production by the app's bundle identifier.
 */
using UnityEngine;

namespace LpClient.ClientLogic
{
    public class EnvironmentLogic
    {
        public static string TestBundleId = "com.ixnebex.lptest";
        public static string ProductionBundleId = "com.ixnebex.lastplanets";
        /// <summary>
        /// True for every bundle id except the production one; TestBundleId is not checked.
        /// </summary>
        public static bool IsTestEnviroment => !Application.bundleIdentifier.Equals(ProductionBundleId);
    }
}
