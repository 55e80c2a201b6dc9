using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a 2D-line with float coordinates as a start-point and an end-point
	/// (the float twin of <see cref="Line"/>).
	/// </summary>
	[Serializable()]
	public class LineF : System.ICloneable
	{
		/// <summary>
		/// First point.
		/// </summary>
		private PointF	p1;
		/// <summary>
		/// Second point.
		/// </summary>
		private PointF	p2;
		/// <summary>
		/// Vector.
		/// </summary>
		private	VectorF	v;

		/// <summary>
		/// Initializes a new instance of the <see cref="LineF"/> class.
		/// </summary>
		public LineF() : this( new PointF(0,0), new PointF(1,0) ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineF"/> class.
		/// </summary>
		public LineF( PointF p1, PointF p2 )
		{
			this.p1 = p1;
			this.p2 = p2;

			// v always holds p2 - p1, and every setter below restores this after a change.
			v = p2 - p1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineF"/> class.
		/// </summary>
		public LineF( PointF p, VectorF v ) : this( p, p+v ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineF"/> class.
		/// </summary>
		public LineF( PointF p, VectorF v, float length ) : this( p, v.LengthVector( length ) ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineF"/> class.
		/// </summary>
		public LineF( float x1, float y1, float x2, float y2 ) : this( new PointF( x1,y1 ), new PointF( x2,y2 ) ) {}

		/// <summary>
		/// Gets or sets the first point.
		/// </summary>
		public PointF P1
		{
			get { return p1; }
			set
			{
				p1 = value;
				v = p2 - p1;
			}
		}

		/// <summary>
		/// Gets or sets the second point.
		/// </summary>
		public PointF P2
		{
			get { return p2; }
			set
			{
				p2 = value;
				v = p2 - p1;
			}
		}

		/// <summary>
		/// Gets or sets the vector.
		/// </summary>
		public VectorF V
		{
			get { return v; }
			set
			{
				v = value;
				// Setting the vector keeps p1 fixed and moves p2.
				p2 = p1 + v;
			}
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		public float Length
		{
			get { return v.Length; }
			set
			{
				// Keeps p1 and the direction and moves p2. A negative value reverses the
				// direction, and when P1 equals P2 LengthVector throws NullVectorException.
				v = v.LengthVector( value );
				p2 = p1 + v;
			}
		}

		/// <summary>
		/// Returns wheter this line intersects with <code>line</code>
		/// </summary>
		public bool Intersects( LineF line )
		{
			// isp only receives the point, which is then discarded.
			PointF isp = PointF.Null;
			return Intersects( line, ref isp );
		}

		/// <summary>
		/// Returns wheter this line intersects with <code>line</code>, and the intersection point in <code>isp</code>.
		/// </summary>
		public bool Intersects( LineF line, ref PointF isp )
		{
			// d is the cross product of the two direction vectors. Zero means parallel or
			// collinear, so overlapping segments also report no intersection.
			float d = line.v.X * v.Y - v.X * line.v.Y;

			if (d == 0)	// the lines are paralles
				return false;

			float xD = line.p1.X - p1.X;
			float yD = line.p1.Y - p1.Y;

			// t is the parameter along this line and u along line, and both must lie in [0,1].
			// Example: (0,0)-(2,0) against (1,-1)-(1,1) gives d = -4, t = u = 0.5 and isp = (1,0).
			float t = (line.v.X * yD - line.v.Y * xD) / d;
			float u = (v.X * yD - v.Y * xD) / d;

			if (t < 0 || u < 0 || t > 1 || u > 1)
				return false;

			isp = new PointF( p1.X + t*v.X, p1.Y + t*v.Y );
			return true;
		}

		/// <summary>
		/// Returns wheter this line intersects with <code>ray</code>, and the intersection point in <code>isp</code>.
		/// </summary>
		public bool Intersects( RayF ray, ref PointF isp )
		{
			float d = ray.Direction.X * v.Y - v.X * ray.Direction.Y;

			if (d == 0)	// the lines are paralles
				return false;

			float xD = ray.BasePoint.X - p1.X;
			float yD = ray.BasePoint.Y - p1.Y;

			float t = (ray.Direction.X * yD - ray.Direction.Y * xD) / d;
			float u = (v.X * yD - v.Y * xD) / d;

			// u has no upper bound because the ray goes on from its base point without end. t
			// still keeps the hit on this segment.
			if (t < 0 || u < 0 || t > 1)
				return false;

			isp = new PointF( p1.X + t*v.X, p1.Y + t*v.Y );
			return true;
		}

		/// <summary>
		/// Returns intersection point of this line and <code>line</code>
		/// </summary>
		/// <exception cref="NoIntersectionException">Lines don't intersect, or lines are parallel.</exception>
		public PointF Intersection( LineF line )
		{
			PointF isp = PointF.Null;
			if (!Intersects( line, ref isp ))
				throw new NoIntersectionException();
			return isp;
		}

		/// <summary>
		/// Returns a points that has the distance <code>distance</code> to <code>P1</code>.
		/// </summary>
		public PointF PointFromP1( float distance )
		{
			// A negative distance goes from P1 away from P2. Throws NullVectorException when P1
			// equals P2.
			return p1 + v.LengthVector( distance );
		}

		/// <summary>
		/// Returns angle from this line to <code>line</code> within [0 ; 2PI).
		/// </summary>
		public float AngleTo( LineF line )
		{
			return v.AngleTo( line.v );
		}

		/// <summary>
		/// Returns Center point of line what is basically the average of points p1 and p2
		/// </summary>
		public PointF Center
		{
			get { return new PointF(0.5f * ( p1.X + p2.X ), 0.5f * ( p1.Y + p2.Y )); }
		}

		/// <summary>
		/// Determines whether the given object is a line with the same points.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Comparing GetType means an instance of a subclass never equals a LineF with the same
			// points.
			if( obj==null || obj.GetType()!=GetType() ) return false;

			LineF l = (LineF)obj;
			return l.p1.Equals( p1 )
				&& l.p2.Equals( p2 );
		}

		/// <summary>
		/// Returns hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR makes (a,b) and (b,a) share a hash even though they are not Equal.
			return p1.GetHashCode() ^ p2.GetHashCode();
		}

		/// <summary>
		/// ICloneable member <see cref="ICloneable"/>
		/// </summary>
		public object Clone()
		{
			// The runtime type needs a public parameterless constructor. The fields are copied
			// directly, so v stays consistent without being recomputed.
			LineF l = (LineF) System.Activator.CreateInstance( GetType() );
			l.p1 = p1;
			l.p2 = p2;
			l.v = v;
			return l;
		}
	} // class LineF
} // namespace Math.Math2D
