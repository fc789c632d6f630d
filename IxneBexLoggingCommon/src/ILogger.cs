namespace IxneBex.Logging.Common
{
    /// <summary>
    /// Provides an abstraction for the chosen logging framework
    /// </summary>
    /// <remarks>
    /// It is anticipated that any generic logging functionality should be represented here, and that any additional wrappers
    /// utilised that do not expose this interface, or an obvious subset of it. Any additional capabilities required of the 
    /// logging framework should be reviewed with the Arc team to ensure it is not truly a required feature
    /// </remarks>
    public interface ILogger
    {
        /// <summary>
        /// Logs a purely informational message
        /// </summary>
        void Info(object message);

        /// <summary>
        /// Logs a warning that did not cause any serious damage
        /// </summary>
        void Warn(object message);

        /// <summary>
        /// Logs an event caused by a failure of software or hardware
        /// </summary>
        void Error(object message);
    }
}
