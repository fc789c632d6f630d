using IxneBex.Logging.Common;

namespace LpClient
{
    /// <summary>
    /// Short-hand client log through the factory set on LogManager.
    /// </summary>
    public static class LpLog
    {
        public static void Error(object message)
        {
            (LogManager.GetLogger("LpClient") ?? new ConsoleLogger()).Error(message);
        }
    }
}
