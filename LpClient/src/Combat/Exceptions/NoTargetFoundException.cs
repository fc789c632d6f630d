/*
 * Exception with no message or data; only its type tells callers what happened.
 */
using System;

namespace Combat.Exceptions
{
    public class NoTargetFoundException : Exception
    {
        public NoTargetFoundException() : base() { }
    }
}
