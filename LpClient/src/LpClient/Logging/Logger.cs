using IxneBex.Logging.Common;

namespace LpClient.Logging
{
    /// <summary>
    /// Logs through the factory set on LogManager, under the logger named after the origin.
    /// </summary>
    public static class Logger
    {
        public static void ErrorWithOrigin(string origin, object message)
        {
            (LogManager.GetLogger(origin) ?? new ConsoleLogger()).Error(message);
        }
    }
}
