namespace LpClient.PusherChannelWrapper
{
    /// <summary>
    /// Pusher app keys per server environment, and whether the wrapper logs. The keys belong to
    /// the publisher's Pusher account and are not part of the source: whoever starts the client
    /// sets the ones of its push server.
    /// </summary>
    public static class PusherSettings
    {
        public static bool Verbose;

        public static string DevelopmentAppKey = string.Empty;
        public static string ProductionAppKey = string.Empty;
        public static string TestAppKey = string.Empty;
    }
}
