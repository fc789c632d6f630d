// Stand-in for the Unity engine: input. No device: no touches, no keys, no mouse buttons, the mouse at zero.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97,
        B = 98,
        D = 100,
        K = 107,
        S = 115
    }

    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        /// <summary>
        /// Any axis name gives 0 here, even one that is not defined; Unity throws for an axis
        /// missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }
}
