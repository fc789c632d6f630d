namespace LpClient.Logging
{
    /// <summary>
    /// Client-wide logging switch; LoggingController sets it at startup.
    /// </summary>
    public static class Log
    {
        public static bool AllowLogging = true;
    }
}
