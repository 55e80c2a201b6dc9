/*
 * Models a half-line in double precision as a base point plus a direction vector, and finds where
 * it meets another ray or an infinite straight line. Both intersections solve base + s·direction =
 * other base + t·other direction by Cramer's rule. They throw NoIntersectionException when the
 * directions are parallel or the solution lies behind a base point.
 */
using System;

namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// 2-dimensional ray.
	/// </summary>
	[Serializable]
	public class Ray : ICloneable
	{		
		//================================================================================
		//
		//	Attributes
		//
		//================================================================================

		private Point basePoint;
		/// <summary>
		/// The direction need not be unit length, because its length only scales the parameter s.
		/// </summary>
		private Vector direction;

		//================================================================================
		//
		//	Construction
		//
		//================================================================================

		public Ray () : this( new Point( 0, 0 ), new Vector( 1, 0 ) )
		{}

		public Ray ( Point basePoint, Vector direction )
		{
			this.basePoint = basePoint;
			this.direction = direction;
		}

		/// <summary>
		/// The direction points from p1 toward p2, so p2 lies at s = 1.
		/// </summary>
		public Ray ( Point p1, Point p2 ) : this( p1, p2-p1 )
		{}

		//================================================================================
		//
		//	Accessors
		//
		//================================================================================

		public Point BasePoint
		{
			get { return basePoint; }
			set { basePoint = value; }
		}
		
		public Vector Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		//================================================================================
		//
		//	Operations
		//
		//================================================================================

		public bool ParallelTo ( Ray ray )
		{
			return direction.LinearDependent ( ray.direction );
		}

		public Point Intersection ( Ray ray )
		{
			// det is zero exactly when the directions are parallel or one is zero. Example: a ray
			// from (0,0) along (1,0) and a ray from (2,-1) along (0,1) give det = -1, s = 2 and t
			// = 1, which yields the point (2,0).
			double det = ray.direction.X * direction.Y - direction.X * ray.direction.Y;
			if ( det == 0 ) throw new NoIntersectionException();

			double dx = ray.basePoint.X - basePoint.X;
			double dy = ray.basePoint.Y - basePoint.Y;
			double s  = ( ray.direction.X * dy - ray.direction.Y * dx ) / det;
			double t  = ( direction.X * dy - direction.Y * dx ) / det;

			// intersection only when s and t are not negative...
			if ( s < 0 || t < 0 ) throw new NoIntersectionException();

			return new Point( basePoint.X + s * direction.X,
							  basePoint.Y + s * direction.Y );
		}

		/// <summary>
		/// A straight line extends both ways, so only this ray's parameter s must be non-negative.
		/// </summary>
		public Point Intersection ( StraightLine sl )
		{
			double det =   sl.Direction.X * direction.Y
						 - direction.X * sl.Direction.Y;
			if ( det == 0 ) throw new NoIntersectionException();

			double dx = sl.BasePoint.X - basePoint.X;
			double dy = sl.BasePoint.Y - basePoint.Y;
			double s  = (   sl.Direction.X * dy
						  - sl.Direction.Y * dx ) / det;

			// intersection only when s is not negative.
			if ( s < 0 ) throw new NoIntersectionException();

			return new Point( basePoint.X + s * direction.X,
							  basePoint.Y + s * direction.Y );
		}

		//================================================================================
		//
		//	Interface implementations
		//
		//================================================================================

		// ICloneable

		public object Clone ()
		{
			// Creating the runtime type keeps a subclass's type in the clone but requires a
			// parameterless constructor.
			Ray r = ( Ray ) Activator.CreateInstance( this.GetType() );
			
			r.basePoint = this.basePoint;
			r.direction = this.direction;
			
			return r;
		}
	}
}
