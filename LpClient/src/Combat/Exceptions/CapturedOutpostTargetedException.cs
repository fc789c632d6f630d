/*
 * Exception that holds only an optional message and adds no fields or behaviour of its own.
 */
using System;

namespace Combat.Exceptions
{
    public class CapturedOutpostTargetedException : Exception
    {
        public CapturedOutpostTargetedException() : base() { }

        public CapturedOutpostTargetedException(string message) : base(message) { }
    }
}
