using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a 2D-point with double coordinates.
	/// </summary>
	[Serializable()]
	public struct Point
	{
		private double x;
		private double y;

		/// <summary>
		/// Initializes a new instance of the <see cref="Point"/> struct.
		/// </summary>
		public Point( double x, double y )
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Gets the x-coordinate.
		/// </summary>
		public double X
		{
			get { return x; }
		}

		/// <summary>
		/// Gets the y-coordinate.
		/// </summary>
		public double Y
		{
			get { return y; }
		}

		/// <summary>
		/// Returns the vector from <code>p2</code> to <code>p1</code>.
		/// </summary>
		public static Vector operator -( Point p1, Point p2 )
		{
			// Order matters because the result points from p2 to p1, e.g. (3,4) - (1,1) = (2,3).
			return new Vector( p1.x - p2.x, p1.y - p2.y );
		}

		/// <summary>
		/// Returns a new point, since the coordinates of Point are read-only.
		/// </summary>
		public static Point operator +( Point p, Vector v )
		{
			return new Point( p.x + v.X, p.y + v.Y );
		}

		public static Point operator -( Point p, Vector v )
		{
			return new Point( p.x - v.X, p.y - v.Y );
		}

		/// <summary>
		/// Determines whether the given object is a point with the same coordinates.
		/// </summary>
		public override bool Equals( object obj )
		{
			if( !(obj is Point) ) return false;

			Point p = (Point)obj;
			// Exact double comparison, so points that differ only by rounding are not equal.
			return p.x == x && p.y == y;
		}

		/// <summary>
		/// Returns hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR of the coordinate hashes means (a,b) and (b,a) collide.
			return x.GetHashCode() ^ y.GetHashCode();
		}
	} // struct Point
} // namespace Math.Math2D
