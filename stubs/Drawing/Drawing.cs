// Stand-in for the community GUI line-drawing helper "Drawing" (DrawLine / DrawCircle on the
// immediate-mode GUI). Nothing is rendered: the circle is broken into its line segments as the
// helper does, and the segments drawn since the last Clear are kept for inspection.
using System.Collections.Generic;
using UnityEngine;

public static class Drawing
{
    public struct Line
    {
        public Vector2 Start;
        public Vector2 End;
        public Color Color;
        public float Width;
    }

    private static readonly List<Line> _lines = new List<Line>();

    public static IList<Line> Lines
    {
        get { return _lines; }
    }

    public static void Clear()
    {
        _lines.Clear();
    }

    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
    {
        _lines.Add(new Line { Start = pointA, End = pointB, Color = color, Width = width });
    }

    /// <summary>
    /// Draws the circle as 4 * segmentsPerQuarter straight lines.
    /// </summary>
    public static void DrawCircle(Vector2 center, int radius, Color color, float width, int segmentsPerQuarter)
    {
        int segments = Mathf.Max(1, segmentsPerQuarter) * 4;
        Vector2 previous = center + new Vector2(radius, 0f);
        for (int i = 1; i <= segments; i++)
        {
            float angle = i * 2f * Mathf.PI / segments;
            Vector2 next = center + new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            DrawLine(previous, next, color, width);
            previous = next;
        }
    }
}
