/*
 * Logging entry points for asset streaming; all three methods discard their messages, so logging
 * calls produce no output.
 */
using UnityEngine;

namespace LpClient.AssetStreaming
{
    public static class AssetLog
    {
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
