namespace Common.MathUtils
{
    /// <summary>
    /// This is a reference type, so Set changes the rectangle for every holder of the same
    /// instance.
    /// </summary>
    public class Rect
    {
        // A simple axis aligned rectangle. 

        #region Constructors

        /// <summary>
        /// A new rect with the specified offset and size.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public Rect(float left, float top, float width, float height)
        {
            Set(left, top, width, height);
        }

        /// <summary>
        /// A new rect with the specified position and size.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="size"></param>
        public Rect(CommonVector2 position, CommonVector2 size)
        {
            // Position is the left-top corner, not the centre. For Rect(2, 4, 6, 8) the centre is
            // (5, 8).
            Set(position.x, position.y, size.x, size.y);
        }

        #endregion //Constructors

        #region Getter properties

        /// <summary>
        /// X-coordinate of the rectangle's left edge.
        /// </summary>
        public float x { get; private set; }

        /// <summary>
        /// Y-coordinate of the rectangle's top edge.
        /// </summary>
        public float y { get; private set; }

        /// <summary>
        /// X-coordinate of the rectangle's right edge.
        /// </summary>
        public float xMax { get { return x + width; } }

        /// <summary>
        /// Y-coordinate of the rectangle's bottom edge.
        /// </summary>
        public float yMax { get { return y + height; } }

        /// <summary>
        /// Width of the rectangle.
        /// </summary>
        public float width { get; private set; }

        /// <summary>
        /// Height of the rectangle.
        /// </summary>
        public float height { get; private set; }

        /// <summary>
        /// Gets the center of the rectangle.
        /// </summary>
        public CommonVector2 center { get { return new CommonVector2(x + width / 2, y + height / 2); } }

        /// <summary>
        /// Gets a position variable corresponding to the x and y.
        /// </summary>
        public CommonVector2 position
        {
            get { return new CommonVector2(x, y); }
        }

        /// <summary>
        /// Gets a size variable corresponding to the width and height.
        /// </summary>
        public CommonVector2 size
        {
            get { return new CommonVector2(width, height); }
        }

        #endregion

        /// <summary>
        /// Values are stored as given, with no check on sign. A negative width or height puts xMax
        /// or yMax below x or y.
        /// </summary>
        public void Set(float left, float top, float width, float height)
        {
            x = left;
            y = top;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Does another rectangle overlap this one?
        /// </summary>
        /// <param name="other">The other rectangle</param>
        /// <returns>True if an overlap is detected, otherwise false.</returns>
        public bool Overlaps(Rect other)
        {
            // Comparisons are strict, so rectangles that only touch edges do not overlap: (0, 0,
            // 10, 10) and (10, 0, 5, 5) fail because 10 > 10 is false.
            return ((x < other.xMax) &&
                (xMax > other.x) &&
                (y < other.yMax) &&
                (yMax > other.y));
        }
    }
}
