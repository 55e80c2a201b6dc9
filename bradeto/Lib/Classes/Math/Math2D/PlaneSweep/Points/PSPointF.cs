namespace bradeto.Lib.Classes.Math.Math2D.PlaneSweep.Points
{
	/// <summary>
	/// Point that is used during plane-sweep.
	/// The hint object may be used to identify the point
	/// after planesweep. E.g. the contour node may be placed here.
	/// </summary>
	public class PSPointF
	{
		/// <summary>
		/// Point location.
		/// </summary>
		private PointF point;
		/// <summary>
		/// Hint may be used to identify the reported point outside the planesweep function,
		/// e.g. the contour node may be placed here.
		/// </summary>
		private object hint;
		/// <summary>
		/// The group is used to distinguish between points and other primitives, like lines.
		/// </summary>
		private int group;

		/// <summary>
		/// Initializes a new instance of the <see cref="PSPointF"/> class.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="hint">The hint.</param>
		public PSPointF( PointF point, object hint ) : this( point, hint, -1 ) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="PSPointF"/> class.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="hint">The hint.</param>
		/// <param name="group">The group.</param>
		public PSPointF( PointF point, object hint, int group )
		{
			// Point, hint and group are fixed at construction with no setters, so the coordinates
			// the comparers sort on cannot change afterwards.
			this.point = point;
			this.hint = hint;
			// The two-argument constructor passes -1, so that group value marks points created
			// without one.
			this.group = group;
		}

		/// <summary>
		/// Gets the point.
		/// </summary>
		/// <value>The point.</value>
		public PointF Point
		{
			get { return point; }
		}

		/// <summary>
		/// Gets the hint.
		/// </summary>
		/// <value>The hint.</value>
		public object Hint
		{
			get { return hint; }
		}

		/// <summary>
		/// Property Group (int) .
		/// The group is use to distinguish points and other primitves. Note that the type is int,
		/// not object! So a group here, must not be of reference-type
		/// </summary>
		public int Group
		{
			get { return group; }
		}

	} // class PSPointF
} // namespace PlaneSweep.Points
