using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a 2D-vector with double coordinates (the double twin of <see cref="VectorF"/>).
	/// </summary>
	[Serializable()]
	public struct Vector
	{
		private double x;
		private double y;

		/// <summary>
		/// Initializes a new instance of the <see cref="Vector"/> struct.
		/// </summary>
		public Vector( double x, double y )
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Vector"/> struct as the vector from <code>from</code> to <code>to</code>.
		/// </summary>
		public Vector( Point from, Point to ) : this( to.X - from.X, to.Y - from.Y ) {}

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
		/// Gets the length.
		/// </summary>
		public double Length
		{
			get { return System.Math.Sqrt( x*x + y*y ); }
		}

		/// <summary>
		/// Returns the vector with this direction and the length <code>length</code>.
		/// </summary>
		/// <exception cref="NullVectorException">This is the null vector.</exception>
		public Vector LengthVector( double length )
		{
			// This is an exact zero test, so a very short but nonzero vector still gets scaled.
			if( x == 0 && y == 0 ) throw new NullVectorException();

			// Example: (3,4) with length 10 gives f = 2 and (6,8). A negative length reverses the
			// direction.
			double f = length / Length;
			return new Vector( f * x, f * y );
		}

		/// <summary>
		/// Returns the angle from this vector to <code>v</code> within [0 ; 2PI).
		/// </summary>
		/// <exception cref="NullVectorException">One of the vectors is the null vector.</exception>
		public double AngleTo( Vector v )
		{
			if( (x == 0 && y == 0) || (v.x == 0 && v.y == 0) ) throw new NullVectorException();

			// Atan2 of the cross and dot products gives the signed angle in (-PI, PI]. For
			// example, (1,0) to (0,-1) gives -PI/2, which is shifted to 3PI/2.
			double angle = System.Math.Atan2( x * v.y - y * v.x, x * v.x + y * v.y );
			return angle < 0 ? angle + 2 * System.Math.PI : angle;
		}

		/// <summary>
		/// Returns whether this vector and <code>v</code> are linear dependent (parallel).
		/// </summary>
		public bool LinearDependent( Vector v )
		{
			// Exact zero test with no tolerance, so the null vector counts as dependent on every
			// vector.
			return x * v.y - y * v.x == 0;
		}
	} // struct Vector
} // namespace Math.Math2D
