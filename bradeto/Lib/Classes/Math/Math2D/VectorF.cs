using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a 2D-vector with float coordinates. Angles are in radians,
	/// measured from the first to the second vector within [0 ; 2PI).
	/// </summary>
	[Serializable()]
	public struct VectorF
	{
		/// <summary>
		/// The null vector.
		/// </summary>
		public static readonly VectorF Null = new VectorF( 0, 0 );

		private float x;
		private float y;

		/// <summary>
		/// Initializes a new instance of the <see cref="VectorF"/> struct.
		/// </summary>
		public VectorF( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VectorF"/> struct as the vector from <code>from</code> to <code>to</code>.
		/// </summary>
		public VectorF( PointF from, PointF to ) : this( to.X - from.X, to.Y - from.Y ) {}

		/// <summary>
		/// Returns the unit vector with the angle <code>angle</code> to the x-axis.
		/// </summary>
		public static VectorF AngleVectorE0( float angle )
		{
			// The angle is in radians. Because of the float casts, the length is only
			// approximately 1.
			return new VectorF( (float)System.Math.Cos( angle ), (float)System.Math.Sin( angle ) );
		}

		/// <summary>
		/// Gets the x-coordinate.
		/// </summary>
		public float X
		{
			get { return x; }
		}

		/// <summary>
		/// Gets the y-coordinate.
		/// </summary>
		public float Y
		{
			get { return y; }
		}

		/// <summary>
		/// Gets the length.
		/// </summary>
		public float Length
		{
			get { return (float)System.Math.Sqrt( x*x + y*y ); }
		}

		/// <summary>
		/// Gets whether this is the null vector.
		/// </summary>
		public bool IsNullVector
		{
			get { return x == 0 && y == 0; }
		}

		/// <summary>
		/// Gets the angle from the x-axis to this vector within [0 ; 2PI).
		/// </summary>
		/// <exception cref="NullVectorException">This is the null vector.</exception>
		public float AngleToE0
		{
			// Throws NullVectorException for the null vector, via AngleTo.
			get { return new VectorF( 1, 0 ).AngleTo( this ); }
		}

		/// <summary>
		/// Returns the vector with this direction and the length <code>length</code>.
		/// </summary>
		/// <exception cref="NullVectorException">This is the null vector.</exception>
		public VectorF LengthVector( float length )
		{
			if( IsNullVector ) throw new NullVectorException();

			// Example: (3,4) with length 10 gives 10/5 = 2 and so (6,8). A negative length
			// reverses the direction.
			return (length / Length) * this;
		}

		/// <summary>
		/// Returns this vector rotated by <code>angle</code>.
		/// </summary>
		/// <exception cref="NullVectorException">This is the null vector.</exception>
		public VectorF AngleVector( float angle )
		{
			if( IsNullVector ) throw new NullVectorException();

			float sin = (float)System.Math.Sin( angle );
			float cos = (float)System.Math.Cos( angle );
			// Standard rotation matrix, so a positive angle turns from the x-axis towards the
			// y-axis. For example, (1,0) rotated by PI/2 gives about (0,1).
			return new VectorF( cos * x - sin * y, sin * x + cos * y );
		}

		/// <summary>
		/// Returns the angle from this vector to <code>v</code> within [0 ; 2PI).
		/// </summary>
		/// <exception cref="NullVectorException">One of the vectors is the null vector.</exception>
		public float AngleTo( VectorF v )
		{
			if( IsNullVector || v.IsNullVector ) throw new NullVectorException();

			// Atan2 of the cross and dot products gives the signed angle in (-PI, PI]. Negative
			// results are shifted up by 2PI.
			double angle = System.Math.Atan2( x * v.y - y * v.x, x * v.x + y * v.y );
			if( angle < 0 )
				angle += 2 * System.Math.PI;

			float result = (float)angle;
			// A double angle just below 2PI can round up to 2PI as a float. Mapping that to 0
			// keeps the result within [0 ; 2PI).
			return result < (float)(2 * System.Math.PI) ? result : 0f;
		}

		/// <summary>
		/// Returns whether this vector and <code>v</code> are linear dependent (parallel).
		/// </summary>
		public bool LinearDependent( VectorF v )
		{
			// Exact zero test with no tolerance, so the null vector is dependent on every vector.
			return x * v.y - y * v.x == 0;
		}

		public static VectorF operator *( float f, VectorF v )
		{
			return new VectorF( f * v.x, f * v.y );
		}

		public static VectorF operator /( VectorF v, float f )
		{
			// Float division by zero gives infinity or NaN instead of throwing.
			return new VectorF( v.x / f, v.y / f );
		}

		public static VectorF operator +( VectorF v1, VectorF v2 )
		{
			return new VectorF( v1.x + v2.x, v1.y + v2.y );
		}

		public static VectorF operator -( VectorF v )
		{
			return new VectorF( -v.x, -v.y );
		}

		/// <summary>
		/// Determines whether <code>v</code> has the same coordinates.
		/// </summary>
		public bool Equals( VectorF v )
		{
			return v.x == x && v.y == y;
		}

		public override bool Equals( object obj )
		{
			return obj is VectorF && Equals( (VectorF)obj );
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode();
		}

		public override string ToString()
		{
			// Concatenation formats the floats with the current culture.
			return "[" + x + "; " + y + "]";
		}
	} // struct VectorF
} // namespace Math.Math2D
