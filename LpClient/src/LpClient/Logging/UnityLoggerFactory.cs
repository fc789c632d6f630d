using IxneBex.Logging.Common;

namespace LpClient.Logging
{
    /// <summary>
    /// Hands LogManager loggers that write to the Unity console.
    /// </summary>
    public class UnityLoggerFactory : ILoggerFactory
    {
        public ILogger CreateLogger(string name)
        {
            return new UnityLogger(name);
        }
    }
}
