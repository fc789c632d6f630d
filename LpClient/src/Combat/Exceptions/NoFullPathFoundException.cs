/*
 * Exception that carries the partial path of fixed-point vectors found before a full path failed,
 * readable through PartialPath, with or without a message.
 */
using Common.MathUtils.FixedPointMath;
using System;

namespace Combat.Exceptions
{
    public class NoFullPathFoundException : Exception
    {
        public FVector[] PartialPath { private set; get; }

        public NoFullPathFoundException(FVector[] partialPath) : base()
        {
            PartialPath = partialPath;
        }

        public NoFullPathFoundException(FVector[] partialPath, string message) : base(message) 
        {
            PartialPath = partialPath;
        }
    }
}
