using System;

namespace SubServerCommon.Utilities
{
    /// <summary>
    /// The clock shared logic reads the current time from. Current is the device clock until
    /// something else (the server clock) is set in its place.
    /// </summary>
    public abstract class TimeProvider
    {
        private static TimeProvider _current = new SystemTimeProvider();

        public static TimeProvider Current
        {
            get { return _current; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _current = value;
            }
        }

        public abstract DateTime UtcNow { get; }

        private class SystemTimeProvider : TimeProvider
        {
            public override DateTime UtcNow
            {
                get { return DateTime.UtcNow; }
            }
        }
    }
}
