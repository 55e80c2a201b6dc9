using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// Represents a straight line in 2d-space. This can either be described as y(x) = m*x + b (y-axis intersection-form)
	/// or as basepoint + direction*t (parameter-form).
	/// </summary>
	[Serializable()]
	public class StraightLine: System.ICloneable
	{
		/// <summary>
		/// Basepoint.
		/// </summary>
		private Point	basePoint;
		/// <summary>
		/// Direction.
		/// </summary>
		private Vector	direction;

		/// <summary>
		/// Initializes a new instance of the <see cref="StraightLine"/> class.
		/// </summary>
		public StraightLine() : this( new Point(0,0), new Vector(1,0) ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="StraightLine"/> class.
		/// </summary>
		/// <param name="basePoint">The base point.</param>
		/// <param name="direction">The direction.</param>
		public StraightLine( Point basePoint, Vector direction ) 
		{
			// The direction is not checked. A zero direction makes d zero, so every intersection
			// call then treats the lines as parallel.
			this.basePoint = basePoint;
			this.direction = direction;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StraightLine"/> class.
		/// </summary>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		public StraightLine( Point p1, Point p2 ) : this( p1, p2-p1 ) {}

		/// <summary>
		/// Gets or sets the point that determines the basepoint of this <see cref="StraightLine"/>
		/// </summary>
		/// <value>The base point.</value>
		public Point BasePoint 
		{ 
			get{ return basePoint; }
			set { basePoint = value; }
		}
		/// <summary>
		/// Gets or sets the <see cref="Vector"/> that specifies the direction of this <see cref="StraightLine"/>
		/// </summary>
		/// <value>The direction.</value>
		public Vector Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Checks whether this <see cref="StraightLine"/> is parralel with <code>sl</code>.
		/// </summary>
		/// <param name="sl"><see cref="StraightLine"/> to check parallelism with.</param>
		/// <returns>
		/// True if lines are parralel, false otherwise.
		/// </returns>
		public bool ParallelTo( StraightLine sl )
		{
			return direction.LinearDependent( sl.direction );
		}

		/// <summary>
		/// Returns the intersection point of this <see cref="StraightLine"/> with <code>sl</code>.
		/// An exception is thrown if the lines are parralel, and therefore do not intersect.
		/// </summary>
		/// <param name="sl"><see cref="StraightLine"/> to find intersection with.</param>
		/// <returns>The intersection point.</returns>
		/// <exception cref="NoIntersectionException"></exception>
		public Point Intersection( StraightLine sl )
		{
			// This is the cross product of the two directions, compared exactly. Nearly parallel
			// lines give a very distant point instead of an exception.
			double d = sl.direction.X * direction.Y - direction.X * sl.direction.Y;

			if( d==0 ) // the lines are paralles, no intersection point exists ( or there are a billion of them )
				throw new NoIntersectionException();

			// e is this line's parameter in basePoint + e*direction = sl.basePoint +
			// s*sl.direction. There is no range check, because both lines are unbounded. Example:
			// base (0,0) dir (1,1) against base (0,2) dir (1,-1) gives d = 2, e = 1, so the point
			// is (1,1).
			double e = ( sl.direction.X * ( sl.basePoint.Y - basePoint.Y ) - sl.direction.Y * ( sl.basePoint.X - basePoint.X  ) ) / d;
			return new Point( basePoint.X + e * direction.X, basePoint.Y + e * direction.Y );
		}

		/// <summary>
		/// Returns the intersection point of this <see cref="StraightLine"/> with <code>ray</code>.
		/// An exception is thrown if the lines are parralel, and therefore do not intersect.
		/// </summary>
		/// <param name="ray"><see cref="StraightLine"/> to find intersection with.</param>
		/// <returns>The intersection point.</returns>
		/// <exception cref="NoIntersectionException"></exception>
		public Point Intersection( Ray ray )
		{
			double d = ray.Direction.X * direction.Y - direction.X * ray.Direction.Y;

			if (d == 0)	// the lines are paralles, no intersection point exists ( or there are a billion of them )
				throw new NoIntersectionException();

			double xD = ray.BasePoint.X - basePoint.X;
			double yD = ray.BasePoint.Y - basePoint.Y;

			// t places the point on this line and u on the ray. t is left unrestricted because the
			// straight line has no ends.
			double t =	(ray.Direction.X * yD - ray.Direction.Y * xD) / d;
			double u = (direction.X * yD - direction.Y * xD) / d;

			// u below 0 puts the crossing behind the ray's base point. u == 0 is accepted, so a
			// ray that starts on the line hits at its base point.
			if( u<0 ) // point is not on the ray
				throw new NoIntersectionException();

			return new Point( basePoint.X + t* direction.X, basePoint.Y + t * direction.Y );
		}

		/// <summary>
		/// ICloneable.Clone implementation
		/// </summary>
		/// <returns>Copy of this <see cref="StraightLine"/></returns>
		public object Clone()
		{
			// This needs a parameterless constructor on the runtime type. The default base point
			// and direction it sets are overwritten right after.
			StraightLine sl = (StraightLine) Activator.CreateInstance( GetType() );
			
			sl.basePoint = basePoint;
			sl.direction = direction;

			return sl;
		}
	}
	/// <summary>
	/// Represents a straight line in 2 dimensional space. This is closed to mathemetical lines defined as follows:
	/// y(x) = m*x + b or with basepoints and direction f( BasePoint + Direction * t )
	/// </summary>
	[Serializable()]
	public class StraightLineF: System.ICloneable
	{
		/// <summary>
		/// BasePoint of the line.
		/// </summary>
		private PointF	basePoint;
		/// <summary>
		/// Direction vector of line.
		/// </summary>
		private VectorF	direction;

		/// <summary>
		/// Initializes a new instance of the <see cref="StraightLineF"/> class.
		/// </summary>
		public StraightLineF() : this( new PointF(0,0), new VectorF(1,0) ) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="StraightLineF"/> class.
		/// </summary>
		/// <param name="basePoint">The base point.</param>
		/// <param name="direction">The direction.</param>
		public StraightLineF( PointF basePoint, VectorF direction ) 
		{
			this.basePoint = basePoint;
			this.direction = direction;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StraightLineF"/> class.
		/// </summary>
		/// <param name="p1">P1.</param>
		/// <param name="p2">P2.</param>
		public StraightLineF( PointF p1, PointF p2 ) : this( p1, p2-p1 ) {}

		/// <summary>
		/// Property BasePoint (PointF) <see cref="PointF"/>.
		/// </summary>
		public PointF BasePoint 
		{ 
			get{ return basePoint; }
			set { basePoint = value; }
		}
		/// <summary>
		/// Property Direction (VectorF).
		/// </summary>
		public VectorF Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Returns whether this and the given straight-lines are paralles.
		/// </summary>
		/// <param name="sl">The <see cref="StraightLineF"/> to test.</param>
		/// <returns></returns>
		public bool ParallelTo( StraightLineF sl )
		{
			return direction.LinearDependent( sl.direction );
		}

		/// <summary>
		/// Returns whether this StraightLine intersects with the supplied (sl).
		/// Note that parallel lines do not intersect, in which case false is returned.
		/// </summary>
		/// <param name="sl"></param>
		/// <param name="isp">Variable will hold the intersection point once the function returns.</param>
		/// <returns>True if the lines intersect, false otherwise.</returns>
		public bool Intersects( StraightLineF sl, ref PointF isp )
		{
			// Same solution as StraightLine.Intersection but computed in float, so results can
			// differ slightly from the double version.
			float d = sl.direction.X * direction.Y - direction.X * sl.direction.Y;

			if( d==0 ) // the lines are paralles 
				return false;

			float e = ( sl.direction.X * ( sl.basePoint.Y - basePoint.Y ) - sl.direction.Y * ( sl.basePoint.X - basePoint.X  ) ) / d;
			// isp is written only on success. When false is returned, it keeps the caller's value.
			isp = new PointF( basePoint.X + e * direction.X, basePoint.Y + e * direction.Y );
			return true;
		}

		/// <summary>
		/// Returns the intersection point of this StraightLine with the supplied (sl).
		/// Note that parallel lines do not intersect, in which case an exception is thrown
		/// </summary>
		/// <param name="sl"></param>
		/// <exception cref="NoIntersectionException"></exception>
		/// <returns>The intersection point.</returns>
		public PointF Intersection( StraightLineF sl )
		{
			// This is the throwing counterpart of Intersects. Keep the two formulas identical so
			// both agree on which pairs meet.
			float d = sl.direction.X * direction.Y - direction.X * sl.direction.Y;

			if( d==0 ) // the lines are paralles
				throw new NoIntersectionException();

			float e = ( sl.direction.X * ( sl.basePoint.Y - basePoint.Y ) - sl.direction.Y * ( sl.basePoint.X - basePoint.X  ) ) / d;
			return new PointF( basePoint.X + e * direction.X, basePoint.Y + e * direction.Y );
		}

		/// <summary>
		/// Returns the intersection point of this StraightLine with the supplied ray.
		/// Note that parallel lines do not intersect, in which case an exception is thrown
		/// </summary>
		/// <param name="ray"></param>
		/// <exception cref="NoIntersectionException"></exception>
		/// <returns>The intersection point</returns>
		public PointF Intersection( RayF ray )
		{
			float d = ray.Direction.X * direction.Y - direction.X * ray.Direction.Y;

			if (d == 0)	// the lines are paralles
				throw new NoIntersectionException();

			float xD = ray.BasePoint.X - basePoint.X;
			float yD = ray.BasePoint.Y - basePoint.Y;

			float t =	(ray.Direction.X * yD - ray.Direction.Y * xD) / d;
			float u = (direction.X * yD - direction.Y * xD) / d;

			// u below 0 puts the crossing behind the ray's base point. t is unrestricted because
			// the straight line has no ends.
			if( u<0 ) // point is not on the ray
				throw new NoIntersectionException();

			return new PointF( basePoint.X + t* direction.X, basePoint.Y + t * direction.Y );
		}

		/// <summary>
		/// Clones this straight line, including basepoint and direction vector.
		/// </summary>
		/// <returns>ICopy of this straight line, including baspoint and direction vector.</returns>
		public object Clone()
		{
			// This needs a parameterless constructor on the runtime type, and the defaults it sets
			// are overwritten right after.
			StraightLineF sl = (StraightLineF) Activator.CreateInstance( GetType() );
			
			sl.basePoint = basePoint;
			sl.direction = direction;

			return sl;
		}
	}
}
