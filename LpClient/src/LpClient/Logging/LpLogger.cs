using IxneBex.Logging.Common;

namespace LpClient.Logging
{
    /// <summary>
    /// Informational client log through the factory set on LogManager.
    /// </summary>
    public static class LpLogger
    {
        public static void Log(object message)
        {
            (LogManager.GetLogger("LpClient") ?? new ConsoleLogger()).Info(message);
        }
    }
}
