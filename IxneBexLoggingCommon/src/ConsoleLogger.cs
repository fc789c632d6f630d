/*
 * Writes every log message to standard output unchanged, so info, warnings and errors look
 * identical.
 */
using System;

namespace IxneBex.Logging.Common
{
    public class ConsoleLogger : ILogger
    {
        /// <summary>
        /// A null message prints an empty line.
        /// </summary>
        public void Info(object message) => Console.WriteLine(message);
        public void Warn(object message) => Console.WriteLine(message);
        public void Error(object message) => Console.WriteLine(message);
    }
}
