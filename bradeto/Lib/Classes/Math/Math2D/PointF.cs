using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a 2D-point with float coordinates.
	/// </summary>
	[Serializable()]
	public struct PointF
	{
		/// <summary>
		/// The origin.
		/// </summary>
		public static readonly PointF Null = new PointF( 0, 0 );

		private float x;
		private float y;

		/// <summary>
		/// Initializes a new instance of the <see cref="PointF"/> struct.
		/// </summary>
		public PointF( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PointF"/> struct from a drawing point.
		/// </summary>
		public PointF( System.Drawing.PointF p ) : this( p.X, p.Y ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="PointF"/> struct from a drawing point.
		/// </summary>
		public PointF( System.Drawing.Point p ) : this( p.X, p.Y ) {}

		/// <summary>
		/// Gets or sets the x-coordinate.
		/// </summary>
		public float X
		{
			get { return x; }
			// Changes only this copy. Changing a point read from LineF.P1 does not move the line
			// unless P1 is assigned again.
			set { x = value; }
		}

		/// <summary>
		/// Gets or sets the y-coordinate.
		/// </summary>
		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// Gets this point as a drawing point.
		/// </summary>
		public System.Drawing.PointF DrawingPoint
		{
			// Returns a new value, so changing it does not affect this point.
			get { return new System.Drawing.PointF( x, y ); }
		}

		/// <summary>
		/// Returns the vector from <code>p2</code> to <code>p1</code>.
		/// </summary>
		public static VectorF operator -( PointF p1, PointF p2 )
		{
			return new VectorF( p1.x - p2.x, p1.y - p2.y );
		}

		/// <summary>
		/// Returns the point moved by <code>v</code>.
		/// </summary>
		public static PointF operator +( PointF p, VectorF v )
		{
			return new PointF( p.x + v.X, p.y + v.Y );
		}

		/// <summary>
		/// Returns the point moved by <code>-v</code>.
		/// </summary>
		public static PointF operator -( PointF p, VectorF v )
		{
			return new PointF( p.x - v.X, p.y - v.Y );
		}

		public static bool operator ==( PointF p1, PointF p2 )
		{
			// Exact float comparison, the same as Equals.
			return p1.Equals( p2 );
		}

		public static bool operator !=( PointF p1, PointF p2 )
		{
			return !p1.Equals( p2 );
		}

		/// <summary>
		/// Determines whether <code>p</code> has the same coordinates.
		/// </summary>
		public bool Equals( PointF p )
		{
			return p.x == x && p.y == y;
		}

		/// <summary>
		/// Determines whether the given object is a point with the same coordinates.
		/// </summary>
		public override bool Equals( object obj )
		{
			return obj is PointF && Equals( (PointF)obj );
		}

		/// <summary>
		/// Determines whether the given object is a point with the same coordinates,
		/// both rounded to <code>digits</code> fractional digits.
		/// </summary>
		public bool Equals( object obj, int digits )
		{
			if( !(obj is PointF) ) return false;

			PointF p = (PointF)obj;
			// Both coordinates are widened to double and passed to Math.Round, which rounds
			// midpoints to even. digits must lie in 0..15 or Math.Round throws. Example: 1.234f
			// and 1.2349f are equal with digits 2.
			return System.Math.Round( p.x, digits ) == System.Math.Round( x, digits )
				&& System.Math.Round( p.y, digits ) == System.Math.Round( y, digits );
		}

		/// <summary>
		/// Returns hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR makes (a,b) and (b,a) share a hash.
			return x.GetHashCode() ^ y.GetHashCode();
		}

		public override string ToString()
		{
			// Concatenation formats the floats with the current culture, so the decimal separator
			// varies.
			return "(" + x + "; " + y + ")";
		}
	} // struct PointF
} // namespace Math.Math2D
