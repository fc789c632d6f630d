/*
 * Exception with an optional message and no data beyond the base Exception.
 */
using System;

namespace Combat.Exceptions
{
    public class NoPositionAvailableException : Exception
    {
        public NoPositionAvailableException() : base() { }

        public NoPositionAvailableException(string msg) : base(msg) { }
    }
}
