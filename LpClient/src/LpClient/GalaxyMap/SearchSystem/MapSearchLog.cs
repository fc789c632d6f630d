/*
 * Static logging entry points for map search; every method body is empty.
 */
namespace LpClient.GalaxyMap.SearchSystem
{
	public static class MapSearchLog
	{
		public static bool IsSearchEnable = false;

		public static void Log(string message)
		{
		}

		public static void LogWarning(string message)
		{
		}

		public static void LogError(string message)
		{
		}
	}
}
