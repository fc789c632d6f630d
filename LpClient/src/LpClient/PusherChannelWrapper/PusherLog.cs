using UnityEngine;

namespace LpClient.PusherChannelWrapper
{
    /// <summary>
    /// Log lines of the push connection, written only while PusherSettings.Verbose is set.
    /// </summary>
    public static class PusherLog
    {
        public static void Log(string message)
        {
            if (PusherSettings.Verbose)
            {
                Debug.Log("[Pusher] " + message);
            }
        }
    }
}
