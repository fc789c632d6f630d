using IxneBex.Logging.Common;

namespace LpClient.Logging
{
    /// <summary>
    /// Writes through UnityEngine.Debug, each line prefixed with the logger's source name.
    /// Info and Warn follow Log.AllowLogging; errors are always written.
    /// </summary>
    public class UnityLogger : ILogger
    {
        private readonly string _name;

        public UnityLogger(string name)
        {
            _name = name;
        }

        public void Info(object message)
        {
            if (Log.AllowLogging)
            {
                UnityEngine.Debug.Log(Format(message));
            }
        }

        public void Warn(object message)
        {
            if (Log.AllowLogging)
            {
                UnityEngine.Debug.LogWarning(Format(message));
            }
        }

        public void Error(object message)
        {
            UnityEngine.Debug.LogError(Format(message));
        }

        private string Format(object message)
        {
            return "[" + _name + "] " + message;
        }
    }
}
