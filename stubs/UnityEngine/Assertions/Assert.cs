// Stand-in for the Unity engine: UnityEngine.Assertions.Assert, throwing AssertionException on failure.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message)
        {
        }
    }

    public static class Assert
    {
        /// <summary>
        /// Always checks, unlike Unity, which drops these calls without UNITY_ASSERTIONS.
        /// </summary>
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
                throw new AssertionException(message ?? "Assertion failed. Value was False");
        }
    }
}
