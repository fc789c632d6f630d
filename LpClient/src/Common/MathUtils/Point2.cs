using System;

namespace Common.MathUtils
{
/// <summary>
/// A 2 element structure of Int32 values.
/// </summary>
public struct Point2 : IEquatable<Point2>
{
	#region Methods

	/// <summary>
	/// Create Point2.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public Point2(int x, int y)
	{
		// A struct constructor must assign every field before it can call an instance method such
		// as Set, so the struct is zeroed first.
		this = new Point2();
		Set(x, y);
	}

	/// <summary>
	/// Returns the x coordinate
	/// </summary>
    public int x { get; private set; }

	/// <summary>
	/// Returns the y coordinate
	/// </summary>
    public int y { get; private set; }

	public static Point2 zero { get { return new Point2(0, 0); } }

	/// <summary>
	/// Sets the x and y coordinates to the specified values.
	/// </summary>
	/// <param name="newX">The new x coordinate.</param>
	/// <param name="newY">The new y coordinate.</param>
	public void Set(int newX, int newY)
	{
		this.x = newX;
		this.y = newY;
	}

	#region Distance

	/// <summary>
	/// Returns the distance between two Point2.
	/// </summary>
	public static float Distance(Point2 a, Point2 b)
	{
		// For example, (0, 0) to (3, 4) gives 5.
		return (float)Math.Sqrt(
			(a.x - b.x) * (a.x - b.x) + 
			(a.y - b.y) * (a.y - b.y)
		);
	}

	#endregion //Distance

	#region Equals

	public override int GetHashCode()
	{
		// Equal points always share a hash, but mirrored points collide: (1, 2) and (2, 1) both
		// give 3, and any point with x == y gives 0.
		return x ^ y;
	}

	/// <summary>
	/// Checks for object equality to another Point2.
	/// </summary>
	/// <param name="other">The Point2 to check equality with.</param>
	/// <returns>Whether the two are logically equal.</returns>
	public bool Equals(Point2 other)
	{
		return this.x == other.x && this.y == other.y;
	}

	/// <summary>
	/// Checks for object equality to another object.
	/// </summary>
	/// <param name="obj">The object to check equality with.</param>
	/// <returns>Whether the two are logically equal.</returns>
	public override bool Equals(object obj)
	{
		// Null or any other type returns false.
		if (!(obj is Point2))
		{
			return false;
		}
		return this.Equals((Point2)obj);
	}

	/// <summary>
	/// Checks for equality between 2 Point2s.
	/// </summary>
	/// <param name="point1">First Point2</param>
	/// <param name="point2">Second Point2</param>
	/// <returns>Whether the two are logically equal.</returns>
	public static bool operator == (Point2 point1, Point2 point2)
	{
		return point1.Equals(point2);
	}

	/// <summary>
	/// Checks for inequality between 2 Point2s.
	/// </summary>
	/// <param name="point1">First Point2</param>
	/// <param name="point2">Second Point2</param>
	/// <returns>Whether the two are logically unequal.</returns>
	public static bool operator != (Point2 point1, Point2 point2)
	{
		return !point1.Equals(point2);
	}

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
	#endregion //Equals

    #region Neighbor points

    /// <summary>
    /// Directions 0 to 7 step clockwise in 45 degree turns, starting at north; any other value
    /// returns a copy of this point.
    /// </summary>
    public Point2 GetRelativeCoordinate(int direction)
    {
        switch (direction)
        {
            case 0: return GetNorth();
            case 1: return GetNorthEast();
            case 2: return GetEast();
            case 3: return GetSouthEast();
            case 4: return GetSouth();
            case 5: return GetSouthWest();
            case 6: return GetWest();
            case 7: return GetNorthWest();
            default: return new Point2(x, y);
        }   
    }

    /// <summary>
    /// North is +y and east is +x, so each neighbour differs by at most 1 on each axis.
    /// </summary>
    public Point2 GetNorth() { return new Point2(x, y + 1); }
    public Point2 GetNorthEast() { return new Point2(x + 1, y + 1); }
    public Point2 GetEast() { return new Point2(x + 1, y); }
    public Point2 GetSouthEast() { return new Point2(x + 1, y - 1); }
    public Point2 GetSouth() { return new Point2(x, y - 1); }
    public Point2 GetSouthWest() { return new Point2(x - 1, y - 1); }
    public Point2 GetWest() { return new Point2(x - 1, y); }
    public Point2 GetNorthWest() { return new Point2(x - 1, y + 1); }

    #endregion

	#endregion //Methods
}
}
