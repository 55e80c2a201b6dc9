/*
 * Single-precision counterpart of the double-precision ray: a base point plus a direction vector,
 * intersected with another ray or an infinite straight line by Cramer's rule. Each query comes in
 * two forms. Intersection throws NoIntersectionException when there is no hit. Intersects returns
 * false instead and writes the ref point only on success, so callers can test without exception
 * handling.
 */
using System;


namespace bradeto.Lib.Classes.Math.Math2D
{
	/// <summary>
	/// 2-dimensional ray.
	/// </summary>
	[Serializable]
	public class RayF : ICloneable
	{		
		//================================================================================
		//
		//	Attributes
		//
		//================================================================================

		private PointF basePoint;
		/// <summary>
		/// The direction need not be unit length, because its length scales the parameter s at
		/// which the intersection point is found.
		/// </summary>
		private VectorF direction;

		//================================================================================
		//
		//	Construction
		//
		//================================================================================

		public RayF () : this( new PointF( 0, 0 ), new VectorF( 1, 0 ) )
		{}

		public RayF ( PointF basePoint, VectorF direction )
		{
			this.basePoint = basePoint;
			this.direction = direction;
		}

		/// <summary>
		/// p1 becomes the base point and p2 lies at s = 1 along the direction.
		/// </summary>
		public RayF ( PointF p1, PointF p2 ) : this( p1, p2-p1 )
		{}

		//================================================================================
		//
		//	Accessors
		//
		//================================================================================

		public PointF BasePoint
		{
			get { return basePoint; }
			set { basePoint = value; }
		}
		
		public VectorF Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		//================================================================================
		//
		//	Operations
		//
		//================================================================================

		public bool ParallelTo ( RayF ray )
		{
			return direction.LinearDependent ( ray.direction );
		}

		public PointF Intersection ( RayF ray )
		{
			// det is zero exactly when the directions are parallel or one is zero. Example: a base
			// at (0,0) with direction (1,0) against a base at (2,-1) with direction (0,1) gives
			// det = -1, dx = 2, dy = -1, s = 2 and t = 1.
			float det = ray.direction.X * direction.Y - direction.X * ray.direction.Y;
			if ( det == 0 ) throw new NoIntersectionException();

			float dx = ray.basePoint.X - basePoint.X;
			float dy = ray.basePoint.Y - basePoint.Y;
			float s  = ( ray.direction.X * dy - ray.direction.Y * dx ) / det;
			float t  = ( direction.X * dy - direction.Y * dx ) / det;

			// intersection only when s and t are not negative...
			if ( s < 0 || t < 0 ) throw new NoIntersectionException();

			// Zero parameters count as hits, so meeting exactly at a base point is an
			// intersection. The point is rebuilt from this ray's base and s.
			return new PointF( basePoint.X + s * direction.X,
							  basePoint.Y + s * direction.Y );
		}

		/// <summary>
		/// Repeats the ray-to-ray arithmetic without exceptions. On false, isp keeps whatever value
		/// the caller passed in.
		/// </summary>
		public bool Intersects ( RayF ray, ref PointF isp )
		{
			float det = ray.direction.X * direction.Y - direction.X * ray.direction.Y;
			if ( det == 0 ) return false;

			float dx = ray.basePoint.X - basePoint.X;
			float dy = ray.basePoint.Y - basePoint.Y;
			float s  = ( ray.direction.X * dy - ray.direction.Y * dx ) / det;
			float t  = ( direction.X * dy - direction.Y * dx ) / det;

			// intersection only when s and t are not negative...
			if ( s < 0 || t < 0 ) return false;

			isp = new PointF( basePoint.X + s * direction.X,
							  basePoint.Y + s * direction.Y );
			
			return true;
		}
		/// <summary>
		/// Only this ray's parameter s is checked, because the straight line has no start and its
		/// own parameter is never computed.
		/// </summary>
		public PointF Intersection ( StraightLineF sl )
		{
			float det =   sl.Direction.X * direction.Y
						 - direction.X * sl.Direction.Y;
			if ( det == 0 ) throw new NoIntersectionException();

			float dx = sl.BasePoint.X - basePoint.X;
			float dy = sl.BasePoint.Y - basePoint.Y;
			float s  = (   sl.Direction.X * dy
						  - sl.Direction.Y * dx ) / det;

			// intersection only when s is not negative.
			if ( s < 0 ) throw new NoIntersectionException();

			return new PointF( basePoint.X + s * direction.X,
							  basePoint.Y + s * direction.Y );
		}

		/// <summary>
		/// Same test as the straight-line Intersection, returning false where that method throws.
		/// isp changes only when true is returned.
		/// </summary>
		public bool Intersects ( StraightLineF sl, ref PointF isp )
		{
			float det =   sl.Direction.X * direction.Y
						 - direction.X * sl.Direction.Y;
			if ( det == 0 ) return false;

			float dx = sl.BasePoint.X - basePoint.X;
			float dy = sl.BasePoint.Y - basePoint.Y;
			float s  = (   sl.Direction.X * dy
						  - sl.Direction.Y * dx ) / det;

			// intersection only when s is not negative.
			if ( s < 0 ) return false;

			isp = new PointF( basePoint.X + s * direction.X,
							  basePoint.Y + s * direction.Y );
			
			return true;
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
			// parameterless constructor. Both fields are then assigned from this ray.
			RayF r = ( RayF ) Activator.CreateInstance( this.GetType() );
			
			r.basePoint = this.basePoint;
			r.direction = this.direction;
			
			return r;
		}
	}
}
