using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a 2D-line as a start-point and an end-point.
	/// Sample-Code :
	/// 
	/// class CommonLines
	/// {
	///		public static void IntersectionExample()
	///		{
	///		Line l1 = new Line( 0,0, 3,3 );	// line from (0,0) to (3,3)
	///		Line l2 = new Line( 0,2, 2,0 ); // line from (0,2) to (2,0)
	///
	///		// Get the intersection point of the lines ... (1,1)
	///		try
	///		{
	///			Debug.WriteLine( l1.Intersection( l2 ) );
	///		}
	///		catch( NoIntersectionException ex )
	///		{
	///			Debug.WriteLine( ex );
	///		}
	///
	///		// Move the lines to new positions
	///
	///		l1.P1 = new Point( 3,-1 ); 
	///		l1.P2 = new Point( 3,1 );	// set new start and endpoint of the line
	///	
	///		l2.V = new Vector( 0,-0.5 );	// treat the line as point + vector
	/// 
	///		// We cant calc the intersection point now because the lines don't intersect ...
	///		try
	///		{
	///			Debug.WriteLine( l1.Intersection( l2 ) );
	///		}
	///		catch( NoIntersectionException ex )
	///		{
	///			Debug.WriteLine( ex );
	///		}
	///		}
	///	}
	/// </summary>
	[Serializable()]
	public class Line : System.ICloneable
	{
		/// <summary>
		/// First point.
		/// </summary>
		private Point	p1;
		/// <summary>
		/// Second point.
		/// </summary>
		private Point	p2;
		/// <summary>
		/// Vector.
		/// </summary>
		private	Vector	v;

		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		public Line() : this( new Point(0,0), new Point(1,0) ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		public Line( Point p1, Point p2 ) 
		{
			this.p1 = p1;
			this.p2 = p2;

			// v caches p2 - p1, and every constructor and setter restores that, because the
			// intersection and angle code read v rather than the points. A line whose two points
			// are equal gets a zero v.
			v = p2 - p1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		/// <param name="p">The p.</param>
		/// <param name="v">The v.</param>
		public Line( Point p, Vector v ) : this( p, p+v ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		/// <param name="p">The p.</param>
		/// <param name="v">The v.</param>
		/// <param name="length">The length.</param>
		public Line( Point p, Vector v, double length ) : this( p, v.LengthVector( length ) ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="Line"/> class.
		/// </summary>
		/// <param name="x1">The x1.</param>
		/// <param name="y1">The y1.</param>
		/// <param name="x2">The x2.</param>
		/// <param name="y2">The y2.</param>
		public Line( double x1, double y1, double x2, double y2 ) : this( new Point( x1,y1 ), new Point( x2,y2 ) ) {}

		/// <summary>
		/// Gets or sets the first point.
		/// </summary>
		/// <value>The first point.</value>
		public Point P1 
		{ 
			get { return p1; } 
			set 
			{ 
				p1 = value; 
				// Moving the start point keeps P2 fixed, so both the direction and the length
				// change.
				v = p2 - p1;
			}
		}

		/// <summary>
		/// Gets or sets the second point.
		/// </summary>
		/// <value>The second point.</value>
		public Point P2 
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
		/// <value>The vector.</value>
		public Vector V
		{				  
			get { return v; }
			set 
			{ 
				v = value; 
				// Setting the vector keeps P1 fixed and moves P2 to P1 + v.
				p2 = p1 + v;
			}
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		public double Length
		{
			get { return v.Length; }
			set
			{
				// P1 and the direction stay the same. P2 moves so the line has the new length.
				v = v.LengthVector( value );
				p2 = p1 + v;
			}
		}

		/// <summary>
		/// Returns wheter this line is parralel to <code>line</code>
		/// </summary>
		/// <param name="line">Line to test parallelism</param>
		/// <returns>True if lines are paralles, false otherwise.</returns>
		public bool ParallelTo( Line line )
		{
			return v.LinearDependent( line.v );
		}

		/// <summary>
		/// Returns wheter this line intersects with <code>line</code>
		/// </summary>
		/// <param name="line">The line to test intersection with.</param>
		/// <returns>
		/// True if the lines intersect, false otherwise.
		/// </returns>
		public bool Intersects( Line line )
		{
			double t;
			double u;
			double d;

			// d is the 2D cross product of the two directions. It is zero for parallel directions
			// and whenever either line has zero length. The test is exact, so nearly parallel
			// lines pass it.
			d = line.v.X * v.Y - v.X * line.v.Y;

			if (d == 0)	// the lines are paralles
				return false;

			double xD = line.p1.X - p1.X;
			double yD = line.p1.Y - p1.Y;

			// Solves p1 + t*v = line.p1 + u*line.v, with t measured along this line and u along
			// the other, each as a fraction of its segment. Example: (0,0)-(3,3) against
			// (0,2)-(2,0) gives d = 12, t = 4/12 and u = 6/12, so the point is (1,1).
			t =	(line.v.X * yD - line.v.Y * xD) / d;
			u = (v.X * yD - v.Y * xD) / d;

			// Both bounds are inclusive, so segments that touch only at an end point count as
			// intersecting.
			if (t < 0 || u < 0 || t > 1 || u > 1) 
				return false;

			return true;
		}

		/// <summary>
		/// Returns intersection point of this line and <code>line</code>
		/// </summary>
		/// <param name="line">The line to get the intersection point with.</param>
		/// <returns>The intersection point of this line and line.</returns>
		/// <exception cref="NoIntersectionException">Lines don't intersect, or lines are parallel.</exception>
		public Point Intersection( Line line )
		{
			double t;
			double u;
			double d;

			// This is the same test as Intersects. Keep the two in step, or a true from Intersects
			// could be followed by an exception here.
			d = line.v.X * v.Y - v.X * line.v.Y;

			if( d ==0 )	// the lines are paralles
				throw new NoIntersectionException();

			double xD = line.p1.X - p1.X;
			double yD = line.p1.Y - p1.Y;

			t =	(line.v.X * yD - line.v.Y * xD) / d;
			u = (v.X * yD - v.Y * xD) / d;

			if (t < 0 || u < 0 || t > 1 || u > 1) 
				throw new NoIntersectionException();

            // The point is built from this line's t. line.p1 + u*line.v gives the same point up to
            // rounding.
            Point s = new Point(p1.X + t*v.X, p1.Y + t*v.Y);
			return s;
		}

		/// <summary>
		/// Returns intersection point of this line and <code>ray</code>
		/// </summary>
		/// <param name="ray">The ray.</param>
		/// <returns>
		/// The intersection point of this line and <code>ray</code>
		/// </returns>
		public Point Intersection( Ray ray )
		{
			double t;
			double u;
			double d;

			// Same solution as the segment case, with the ray's base point and direction in place
			// of the other line.
			d = ray.Direction.X * v.Y - v.X * ray.Direction.Y;

			if (d == 0)	// the lines are paralles
				throw new NoIntersectionException();

			double xD = ray.BasePoint.X - p1.X;
			double yD = ray.BasePoint.Y - p1.Y;

			t =	(ray.Direction.X * yD - ray.Direction.Y * xD) / d;
			u = (v.X * yD - v.Y * xD) / d;

			// Only t has an upper bound. The segment ends at P2, while any u >= 0 lies on the ray.
			if (t < 0 || u < 0 || t > 1) 
				throw new NoIntersectionException();

			return new Point( p1.X + t*v.X, p1.Y + t*v.Y );
		}

		/// <summary>
		/// Returns a points that has the distance <code>distance</code> to <code>P1</code>.
		/// </summary>
		/// <param name="distance">Distance to <code>P1</code></param>
		/// <returns>A point.</returns>
		public Point PointFromP1( double distance )
		{
			// The local v hides the field. Example: for (0,0)-(4,0), a distance of 1 gives (1,0)
			// here and (3,0) from P2.
			Vector v = this.v.LengthVector( distance );
			return p1 + v;
		}

		/// <summary>
		/// Returns a points that has the distance <code>distance</code> to <code>P2</code>.
		/// </summary>
		/// <param name="distance">Distance to <code>P2</code></param>
		/// <returns>A point.</returns>
		public Point PointFromP2( double distance )
		{
			Vector v = this.v.LengthVector( distance );
			// Steps back from P2 toward P1 along the line's direction.
			return p2 - v;
		}

		/// <summary>
		/// Returns angle between this line and <code>line</code> within [-2PI ; 2PI]. The angle is the smallest
		/// angle from the first to the second line.
		/// </summary>
		/// <param name="line">The line to find the angle to.</param>
		/// <returns>
		/// The angle from the first to the second line.
		/// </returns>
		public double AngleTo( Line line )
		{
			return v.AngleTo( line.v );
		}

		/// <summary>
		/// Returns Center point of line what is basically the average of points p1 and p2
		/// </summary>
		public Point Center
		{
            get { return new Point(0.5 * ( p1.X + p2.X ), 0.5 * ( p1.Y + p2.Y )); }
		}

		/// <summary>
		/// Determines whether the given object is a line with the same points.
		/// </summary>
		public override bool Equals(object obj)
		{
			// The types must match exactly, so a subclass instance never equals a plain Line with
			// the same points.
			if( obj==null || obj.GetType()!=GetType() ) return false;
			
			Line l = (Line)obj;
			// Point order matters: a line from A to B does not equal a line from B to A.
			return l.p1.Equals( p1 )
				&& l.p2.Equals( p2 );
		}

		/// <summary>
		/// Returns hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// XOR is symmetric, so the reversed line gets the same hash code even though Equals
			// rejects it.
			return p1.GetHashCode() ^ p2.GetHashCode();
		}

		/// <summary>
		/// ICloneable member <see cref="ICloneable"/>
		/// </summary>
		public object Clone()
		{
			// This needs a parameterless constructor on the runtime type, so every subclass must
			// have one. The fields are overwritten afterwards, and v is copied rather than
			// recomputed.
			Line l = (Line) System.Activator.CreateInstance( GetType() );
			l.p1 = p1;
			l.p2 = p2;
			l.v = v;
			return l;
		}
	} // class Line
} // namespace Math.Math2D
