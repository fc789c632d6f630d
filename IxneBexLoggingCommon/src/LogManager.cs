using System;
using System.Diagnostics;
using System.Reflection;

namespace IxneBex.Logging.Common
{
    /// <summary>
    /// Provides a logger factory implementation. It is not anticipated that additional implementation should be required.
    /// </summary>
    public static class LogManager
    {
        static ILoggerFactory _loggerFactory;

        public static ILogger GetCurrentClassLogger()
        {
            // If no logging configured yet, fall back to console
            if (null == _loggerFactory) return new ConsoleLogger();

            //reflection! yay!
            StackFrame frame = new StackFrame(1, false);
            MethodBase method = frame.GetMethod();
            if (null != method)
            {
                Type declaringType = method.DeclaringType;
                if (null != declaringType)
                {
                    // Name the logger after the class that called GetCurrentClassLogger; frame 1
                    // is the caller, frame 0 would be this method.
                    return GetLogger(declaringType.FullName);
                }
            }
            // Reached when the caller's method or declaring type cannot be resolved.
            return GetLogger("DefaultLogger");
        }

        public static ILogger GetLogger(string name)
        {
            // Returns null while no factory is set, unlike GetCurrentClassLogger, which falls back
            // to the console.
            return _loggerFactory?.CreateLogger(name);
        }

        public static void SetLoggerFactory(ILoggerFactory factory)
        {
            // Passing null restores the console fallback.
            _loggerFactory = factory;
        }
    }
}
