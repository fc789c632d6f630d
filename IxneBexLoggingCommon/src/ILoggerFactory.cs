namespace IxneBex.Logging.Common
{
    /// <summary>
    /// Plugs a logging backend into LogManager; receives a full type name or "DefaultLogger".
    /// </summary>
    public interface ILoggerFactory
    {
        /// <summary>
        /// Return an implementation of the ILogger or wrapper round a given framework
        /// </summary>
        /// <param name="name">The class name for the logger source</param>
        ILogger CreateLogger(string name);
    }
}
