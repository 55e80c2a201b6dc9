using System;

namespace bradeto.Lib.Classes.Math.Math3D
{
	/// <summary>
	/// Represents a 3D-point with double coordinates.
	/// </summary>
	[Serializable()]
	public struct Point
	{
		/// <summary>
		/// Coordinates are fixed at construction because the type has no setters.
		/// </summary>
		private double x;
		private double y;
		private double z;

		/// <summary>
		/// Initializes a new instance of the <see cref="Point"/> struct.
		/// </summary>
		public Point( double x, double y, double z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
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
		/// Gets the z-coordinate.
		/// </summary>
		public double Z
		{
			get { return z; }
		}

		/// <summary>
		/// Returns the vector from <code>p2</code> to <code>p1</code>.
		/// </summary>
		public static Vector operator -( Point p1, Point p2 )
		{
			// Subtracts componentwise, so the result points from p2 to p1, e.g. (3,2,1) - (1,1,1)
			// = (2,1,0).
			return new Vector( p1.x - p2.x, p1.y - p2.y, p1.z - p2.z );
		}
	} // struct Point
} // namespace Math.Math3D
